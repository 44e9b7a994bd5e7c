using UnityEngine;

/// <summary>
/// A sliding door: OpenDoor slides it slideDist sideways (along x; a negative slideDist slides the other way), CloseDoor slides it back.
/// </summary>
public class DoorHori : MonoBehaviour
{
    public float slideDist = 2f;
    public float speed = 2f;

    private Vector3 closedPos;
    private Vector3 goalPos;

    protected virtual Vector3 slideDir => Vector3.right;

    void Awake()
    {
        closedPos = transform.localPosition;
        goalPos = closedPos;
    }

    public void OpenDoor()
    {
        goalPos = closedPos + slideDir * slideDist;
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
