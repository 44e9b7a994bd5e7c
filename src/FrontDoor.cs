using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Animator plays MoveUp and MoveDown. isDoorOpen and ElevatorManager's isDoorClosed change
/// only five seconds after SetDoorOpenState. State 0 means closed and any other value means open.
/// Overlapping calls each run their own delay.
/// </summary>
public class FrontDoor : MonoBehaviour
{
    public bool isDoorOpen;
    public bool isReady;

    // Private Variables
    private Animator animator;

    // Start is called before the first frame update
    void Start()
    {
        // Assigns the Animator
        animator = GetComponent<Animator>();
        // Fires MoveDown so the door starts closed. This needs an Animator on the same object.
        CloseDoor();
    }

    // Opens Door
    public void OpenDoor()
    {
        // Rests Triggers to prevent animation from being buggy & set the trigger
        ResetTriggers();
        // Clears a pending MoveDown so it can't play straight after MoveUp.
        animator.SetTrigger("MoveUp");
    }

    // Closes Door
    public void CloseDoor()
    {
        // set the Trigger
        animator.SetTrigger("MoveDown");
    }

    // Reset Triggers
    public void ResetTriggers()
    {
        // Resets Triggers
        animator.ResetTrigger("MoveDown");
        animator.ResetTrigger("MoveUp");
    }

    // Set the Door Open State
    public void SetDoorOpenState(int state)
    {
        // debug log
        Debug.Log("Setting door open state: " + state);
        // Calls DelayElevator Coroutine
        StartCoroutine(DelayElevator(state));
    }

    // Delays the Elevator
    private IEnumerator DelayElevator(int state)
    {  
        // Waits 5 seconds
        yield return new WaitForSeconds(5);

        // if statement, checks to see if the state is false or true to choose the correct action
        if (state == 0)
        {
            // Sets isDoorOpen to false & debug log
            isDoorOpen = false;
            Debug.Log("Elevator Door is Open: " + isDoorOpen);
            
            // Sets isDoorClosed (elevator manager) to true
            ElevatorManager.Instance.isDoorClosed = true;

        }
        else
        {
            // Sets isDoorOpen to true & debug log
            isDoorOpen = true;
            Debug.Log("Elevator Door is Open: " + isDoorOpen);
            
            // Sets isDoorClosed (elevator manager) to false
            ElevatorManager.Instance.isDoorClosed = false;
        }

        // Debug Log
        Debug.Log("Elevator Done waiting!");
    }


}
