/*
 * Fires inspector events as the player comes within reach of this object and leaves it. Every
 * m_CheckFrequency seconds it casts a 2D ray from the offset position toward the player, limited
 * to m_Distance. If the first hit is on an m_HitMask layer, the enter event fires once; if the hit
 * is elsewhere or there is no hit, the exit event fires once. Outside its own level, unless the
 * importer is in test mode, or while the player is dead, it fires the reset event if it was in
 * range and re-arms. TileSetup must run first to set the level tag.
 */
using UnityEngine;
using UnityEngine.Events;

public class ProximityToPlayer : MonoBehaviour
{
	public float m_Distance;
	public bool m_UseLOS;
	public LayerMask m_CastMask;
	public LayerMask m_HitMask;
	public Vector2 m_CastOffset;
	public float m_CheckFrequency;
	public UnityEvent m_EnterEvent;
	public UnityEvent m_ExitEvent;
	public UnityEvent m_ResetEvent;

	private string m_LevelTag;
	private float m_CheckClock;
	private bool m_InRange;
	/// <summary>
	/// Lets other code hold back the enter event. It is re-armed whenever the level check fails or
	/// the player is dead.
	/// </summary>
	private bool m_CanFireEnter = true;

	public bool CanFireEnter {
		get { return m_CanFireEnter; }
		set { m_CanFireEnter = value; }
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.magenta;
		Gizmos.DrawWireSphere( Utils.Vector2to3( m_CastOffset ) + transform.position, m_Distance );
	}

	void Awake()
	{
		// The first check happens only after one full interval.
		m_CheckClock = m_CheckFrequency;
	}

	void Update()
	{
		m_CheckClock -= Time.deltaTime;
		
		if ( m_CheckClock < 0f )
		{
			// The clock is reset rather than reduced by the interval, so one long frame gives one
			// check, not several catch-up checks.
			m_CheckClock = m_CheckFrequency;
			
			if ( Singleton<LevelStart>.Instance != null )
			{
				bool in_level = (m_LevelTag == Singleton<LevelStart>.Instance.GetCurrentLevelName()) || Singleton<LevelStart>.Instance.Importer.m_TestMode;
	
				// With m_UseLOS the ray stops at the first collider on any m_CastMask layer, so
				// something on another layer in front of the player counts as out of range.
				// Without it the ray sees only m_HitMask layers.
				LayerMask cast_mask = m_UseLOS ? m_CastMask : m_HitMask;
	
				if ( in_level && !Singleton<LevelStart>.Instance.IsPlayerDead )
				{
					// The direction vector is the player's position minus the origin; only
					// m_Distance limits reach. For example, with a distance of 5 and the player 8
					// units away there is no hit.
					RaycastHit2D hit = Physics2D.Raycast( Utils.Vector3to2( transform.position ) + m_CastOffset, Utils.Vector3to2( Singleton<LevelStart>.Instance.Player.transform.position ) -
					                                     ( Utils.Vector3to2( transform.position ) + m_CastOffset ), m_Distance, cast_mask);
					if ( hit.collider )
					{						
						if (Utils.IsLayerInMask( m_HitMask, hit.collider.gameObject.layer))
						{
							// If entering is held back, m_InRange stays false, so the enter event
							// can fire on a later check once it is allowed again.
							if ( !m_InRange && m_CanFireEnter )
							{
								m_EnterEvent.Invoke();
								m_InRange = true;
							}
						}
						else if ( m_InRange )
						{
							m_ExitEvent.Invoke();
							m_InRange = false;
						}
					}
					else
					{					
						if ( m_InRange )
						{
							m_ExitEvent.Invoke();
							m_InRange = false;
						}
					}
				}
				else
				{
					// The reset event fires only if the object was in range. Both flags are
					// cleared either way.
					if ( m_InRange )
						m_ResetEvent.Invoke();
					
					m_InRange = false;
					m_CanFireEnter = true;
				}
			}
		}
	}

	public void TileSetup()
	{
		m_LevelTag = GetComponent<TileData>().m_LevelRef.name;
	}
}
