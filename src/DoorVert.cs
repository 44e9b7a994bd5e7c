using UnityEngine;

/// <summary>
/// A sliding door: OpenDoor slides it slideDist up, CloseDoor slides it back.
/// </summary>
public class DoorVert : MonoBehaviour
{
    public float slideDist = 2f;
    public float speed = 2f;

    private Vector3 closedPos;
    private Vector3 goalPos;

    void Awake()
    {
        closedPos = transform.localPosition;
        goalPos = closedPos;
    }

    public void OpenDoor()
    {
        goalPos = closedPos + Vector3.up * slideDist;
    }

    public void CloseDoor()
    {
        goalPos = closedPos;
    }

    void Update()
    {
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, goalPos, speed * Time.deltaTime);
    }
}
