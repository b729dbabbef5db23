using UnityEngine;

/// <summary>
/// Sits on the camera's root. m_LevelBounds is the world area of the level the camera shows.
/// </summary>
public class FollowCam : MonoBehaviour
{
	public Rect m_LevelBounds;

	public bool IsOnLevel( Vector3 position )
	{
		return m_LevelBounds.Contains( position );
	}
}
