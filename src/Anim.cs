using UnityEngine;

/// <summary>
/// A named run of sprite frames, each shown for m_FrameTime seconds.
/// </summary>
public class Anim : ScriptableObject
{
	public Sprite[] m_Frames;
	public float m_FrameTime = 0.1f;
}
