using System.Collections;
using UnityEngine;

/// <summary>
/// Moves the elevator car between floors: the FrontDoor closes, the car travels once
/// isDoorClosed is set, then the door opens. Floor numbers start at 1 (floors[0]).
/// </summary>
public class ElevatorManager : MonoBehaviour
{
    public static ElevatorManager Instance;

    public FrontDoor frontDoor;
    public Transform elevatorCar;
    public Transform[] floors;
    public float speed = 2f;

    // The door starts closed (FrontDoor closes it in Start).
    public bool isDoorClosed = true;
    public int currentFloor = 1;

    private bool isMoving;

    void Awake()
    {
        Instance = this;
    }

    public void MoveElevatorDirection(bool up)
    {
        int nextFloor = currentFloor + (up ? 1 : -1);
        // Calls while moving, or toward a floor that doesn't exist, are ignored.
        if (isMoving || nextFloor < 1 || nextFloor > floors.Length)
        {
            return;
        }
        StartCoroutine(MoveElevator(nextFloor));
    }

    private IEnumerator MoveElevator(int nextFloor)
    {
        isMoving = true;
        frontDoor.CloseDoor();
        frontDoor.SetDoorOpenState(0);
        while (!isDoorClosed)
        {
            yield return null;
        }

        Vector3 goal = floors[nextFloor - 1].position;
        while (elevatorCar.position != goal)
        {
            elevatorCar.position = Vector3.MoveTowards(elevatorCar.position, goal, speed * Time.deltaTime);
            yield return null;
        }
        currentFloor = nextFloor;

        frontDoor.OpenDoor();
        frontDoor.SetDoorOpenState(1);
        // Stays busy until the door reports open, so a new trip never sees a stale isDoorClosed.
        while (isDoorClosed)
        {
            yield return null;
        }
        isMoving = false;
    }
}
