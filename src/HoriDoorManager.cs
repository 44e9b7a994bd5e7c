/*
 * Opens two sliding doors when a collider named DoorOpener enters this trigger, and closes them
 * when that same collider leaves, firing the matching UnityEvents.
 */
using UnityEngine;
using UnityEngine.Events;

public class HoriDoorManager : MonoBehaviour
{
    public DoorHori door1;
    public DoorHori door2;
    public UnityEvent OnStart;
    public UnityEvent OnOpen;
    public UnityEvent OnClose;

    /// <summary>
    /// Remembers which collider opened the doors so that only its exit closes them.
    /// </summary>
    private Collider opener;

    private void Start()
    {
        OnStart?.Invoke();
    }

    private void OnTriggerEnter(Collider col)
    {
        if ( col.name == "DoorOpener" )
        {
            opener = col;
            door1.OpenDoor();
            door2.OpenDoor();
            OnOpen?.Invoke();
        }
    }

    private void OnTriggerExit(Collider col)
    {
        // Before any match, opener is null, so no exit closes the doors.
        if ( col == opener )
        {
            door1.CloseDoor();
            door2.CloseDoor();
            OnClose?.Invoke();
        }
    }
}
