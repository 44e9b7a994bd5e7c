/*
 * Opens a single vertical door when anything enters this trigger.
 */
using UnityEngine;

public class VertDoorManager : MonoBehaviour
{
    public DoorVert door1;

    void OnTriggerEnter ()
    {
        if ( door1 != null )
        {
            door1.OpenDoor ();
        }
    }
}
