/*
 * Steps m_Anim's frames onto the SpriteRenderer found in Awake. Play shows frame 0 and restarts
 * the clock, and Update then moves on one frame per m_FrameTime elapsed, several in one long
 * frame, stopping at -1 after the last frame.
 */
using UnityEngine;

/// <summary>
/// Plays m_Anim once, frame by frame, on the SpriteRenderer beside it.
/// </summary>
public class AnimUpdater : MonoBehaviour
{
	public Anim m_Anim;

	private SpriteRenderer m_Renderer;
	private int m_Frame = -1;
	private float m_Clock;

	void Awake()
	{
		m_Renderer = GetComponent<SpriteRenderer>();
	}

	public void Play()
	{
		m_Frame = 0;
		m_Clock = 0f;
		m_Renderer.sprite = m_Anim.m_Frames[ 0 ];
	}

	void Update()
	{
		if ( m_Frame < 0 )
			return;

		m_Clock += Time.deltaTime;

		while ( m_Frame >= 0 && m_Clock >= m_Anim.m_FrameTime )
		{
			m_Clock -= m_Anim.m_FrameTime;
			m_Frame++;

			if ( m_Frame < m_Anim.m_Frames.Length )
				m_Renderer.sprite = m_Anim.m_Frames[ m_Frame ];
			else
				m_Frame = -1;
		}
	}
}
