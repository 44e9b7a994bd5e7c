using UnityEngine;

public class Rotator : MonoBehaviour
{
    [SerializeField] private float rotationSpeed;

    // Update is called once per frame
    void Update()
    {
        // deltaTime makes rotationSpeed degrees per second about local up.
        transform.Rotate(Vector3.up * Time.deltaTime * rotationSpeed);
    }
}
