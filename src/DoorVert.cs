using UnityEngine;

/// <summary>
/// A sliding door that slides slideDist up when opened, and back down when closed.
/// </summary>
public class DoorVert : DoorHori
{
    protected override Vector3 slideDir => Vector3.up;
}
