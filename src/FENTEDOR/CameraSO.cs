/*
 * Tuning asset for a follow camera, made from the FENTEDOR asset menu; it only holds values: an
 * offset from the target, a distance past which the camera jumps instead of easing, an easing
 * stiffness and an offset for the look point.
 */
using UnityEngine;

namespace FENTEDOR {
	/// <summary>
	/// How PlayerCamera follows its target.
	/// </summary>
	[CreateAssetMenu(fileName="CameraSO", menuName="FENTEDOR/CameraSO")]
	public class CameraSO : ScriptableObject {
		[Tooltip("Offset from the target: x right, y up, z forward")]
		public Vector3 posOffset = new Vector3(0, 5, -10);
		[Tooltip("Farther than this from its goal, the camera jumps instead of easing")]
		public float snapThresholdMeters = 50;
		public float stiffness = 5;
		public Vector3 lookAtOffset;
	}
}
