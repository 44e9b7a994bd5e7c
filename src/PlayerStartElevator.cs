using UnityEngine;

public class PlayerStartElevator : MonoBehaviour
{
    // Public Variables
    public bool moveUp = true;
    public bool moveDown;


    /// <summary>
    /// Any floor other than 1 passes moveDown. By default that is false, while moveUp is true.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        // checks to see if the collider tag is the player
        if (other.gameObject.CompareTag("Player"))
        {
            // debug log of the floor the Elevator is on
            Debug.Log("Player Pressed Elevator Button! Elevator is currently on floor: " + ElevatorManager.Instance.currentFloor);

            // if statement to see what floor the elevator is on
            if (ElevatorManager.Instance.currentFloor == 1)
            {
                ElevatorManager.Instance.MoveElevatorDirection(moveUp);
            }
            else
            {
                ElevatorManager.Instance.MoveElevatorDirection(moveDown);
            }
        }
    }

}
