/*
 * Moves the object one world unit per arrow key press: left and right change x, up and down change
 * y.
 */
using UnityEngine;

namespace SytaLor
{
public class Drive : MonoBehaviour
{
    private void Update()
    {
        // GetKeyDown fires only on the press frame, so holding a key moves just once; pressing two
        // keys in one frame applies both steps.
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            var newPos = transform.position;
            newPos.x--;
            transform.position = newPos;
        }

        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            var newPos = transform.position;
            newPos.x++;
            transform.position = newPos;
        }

        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            var newPos = transform.position;
            newPos.y++;
            transform.position = newPos;
        }

        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            var newPos = transform.position;
            newPos.y--;
            transform.position = newPos;
        }
    }
}

}
