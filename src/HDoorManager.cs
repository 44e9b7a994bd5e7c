using UnityEngine;
using UnityEngine.Events;

public class HDoorManager : MonoBehaviour
{
    public DoorHori door1;
    public DoorHori door2;

    public UnityEvent OnStart;
    public UnityEvent OnOpen;
    public UnityEvent OnClose;

    // Shows which object opened the door
    private Collider opener;

    void Start()
    {
        OnStart?.Invoke();
    }

    private void OnTriggerEnter(Collider col)
    {
        // If visitor moves inside - open the door
        if (col.gameObject.CompareTag("Player"))
        {
            opener = col;
            door1.OpenDoor();
            door2.OpenDoor();
            //invokes open
            OnOpen?.Invoke();
            
        }
    }

    private void OnTriggerExit(Collider col)
    {
        // Only the collider stored by the latest Player entry closes the doors. Exits by other
        // colliders, including an earlier player, are ignored.
        if(col == opener)
        {
            //close the door
            
            door1.CloseDoor();
            door2.CloseDoor();
            //invokes close
            OnClose?.Invoke();
        }
    }
}
