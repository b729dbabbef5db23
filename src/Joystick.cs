using UnityEngine;

/// <summary>
/// An on-screen stick: its thumb, where it is in view coordinates and which way it points.
/// </summary>
public class Joystick : MonoBehaviour
{
	public GameObject m_Thumb;
	public Vector3 ViewCoord;
	public bool Right;
	public bool Left;
	public bool Moved;
}
