/*
 * Returns a tile object to its state at setup and fires its inspector events. TileSetup records
 * the local position. TryReset moves the object back and fires the shared event, then fires the
 * leave event if the area was left and the reset event if the player died, all only while CanReset
 * is true. With m_ResetOnEnable set, each enable after the first disable runs a full reset.
 */
using UnityEngine;
using UnityEngine.Events;

public class Reset : MonoBehaviour
{	
	public bool m_ResetOnEnable;

	public UnityEvent m_ResetEvent;
	public UnityEvent m_LeaveEvent;

	[Header( "GENERAL RESET" )]
	public UnityEvent m_SharedEvent;

	private string m_LevelTag;

	private Vector2 m_StartingPos;

	private bool m_ResetInitialised;

	private bool m_CanReset = true;

	public bool CanReset {
		get { return m_CanReset; }
		set { m_CanReset = value; }
	}

	void OnEnable()
	{
		// m_ResetInitialised becomes true on the first disable, so the enable at load does not
		// trigger a reset.
		if ( m_ResetOnEnable && m_ResetInitialised )
			TryReset( true, true );
	}

	void OnDisable()
	{
		m_ResetInitialised = true;
	}

	void Awake()
	{
		m_LevelTag = string.Empty;
	}

	public void TryReset( bool died, bool left_area )
	{
		// Only listeners added in the inspector are counted, so listeners added from code alone do
		// not make TryReset fire these events.
		bool has_leave_event = m_LeaveEvent.GetPersistentEventCount() > 0;
		bool has_reset_event = m_ResetEvent.GetPersistentEventCount() > 0;

		if ( m_CanReset )
			ResetObject();

		if ( has_leave_event && left_area && m_CanReset)
			LeaveReset();

		if ( has_reset_event && died && m_CanReset )
			DeadReset();
	}
	
	public void ResetObject()
	{
		ResetPosition();
		m_SharedEvent.Invoke();
	}

	public void LeaveReset()
	{
		m_LeaveEvent.Invoke();
	}

	public void DeadReset()
	{
		m_ResetEvent.Invoke();
	}

	public void ResetPosition()
	{
		// Assigning a Vector2 sets the local z position to 0.
		transform.localPosition = m_StartingPos;
	}

	public void TileSetup()
	{
		m_StartingPos = transform.localPosition;

		TileData data = GetComponent<TileData>();

		if ( data != null )
			m_LevelTag = data.m_LevelRef.name;
	}

}
