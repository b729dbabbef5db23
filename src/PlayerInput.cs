/*
 * Turns player input into one of four movement states plus an action flag that is true for one
 * frame, and other code polls both. Update picks the source from m_InputMode: Rewired axes and
 * buttons, the mouse acting as a single finger, or up to two real touches, each fed to a
 * Multistick whose active stick then sets the state. In CPU mode the CPU* calls set the direction
 * and player input is not applied. m_StaticInputMode holds the configured mode that SetInput,
 * ResetInputMode and OnEnable restore, while ToggleInput keeps its own saved mode in m_DeltaInput.
 */
using UnityEngine;
using System;

public class PlayerInput : MonoBehaviour
{
	public enum INPUTMOVEMENT
	{
		LEFT = 0, 
		RIGHT, 
		DOWN, 
		NONE
	}

	public enum INPUTMODE
	{
		KEYBOARD = 0,
		TOUCH,
		SIMULATED_TOUCH,
		CPU,
		NONE
	}

	/// <summary>
	/// Source that Update reads from. NONE clears movement every frame, and CPU leaves movement to
	/// the CPU* calls.
	/// </summary>
	public INPUTMODE	m_InputMode;
	/// <summary>
	/// Direction returned by InputState. It is written by the input readers, by the CPU calls, or
	/// by outside code through the setter.
	/// </summary>
	private INPUTMOVEMENT m_CurrentMoveState = INPUTMOVEMENT.NONE;

	private Multistick m_Multistick1;
	private Multistick m_Multistick2;

	private GameObject m_ActiveJoystick;
	/// <summary>
	/// True only in a frame where an action button was pressed or a tap ended on a stick still in
	/// BUTTON state, because Update clears it first.
	/// </summary>
	private bool m_Action = false;
	private bool m_Moved;


	/// <summary>
	/// Mode saved by ToggleInput when it switches input off, so the next toggle brings that mode
	/// back rather than the configured one.
	/// </summary>
	private INPUTMODE m_DeltaInput;
	/// <summary>
	/// Configured mode. Awake takes it from the inspector value and only SetMode changes it
	/// afterwards.
	/// </summary>
	private INPUTMODE m_StaticInputMode;

	private int m_DeltaTouchCount;

	private int m_LastTouchCount;

	private int m_FirstID;
	private int m_SecondID;

	/// <summary>
	/// Set in CPU keyboard mode when the arrow key for the current direction is released.
	/// HaltMoveState uses it to stop and then clears it.
	/// </summary>
	private bool m_StopWhenInControl;

	private bool m_MouseDown;

	private bool m_MultiTap;

	private bool m_SwappedTouch;

	public bool Action
	{
		get { return m_Action; }
	}

	public INPUTMOVEMENT InputState
	{
		get { return m_CurrentMoveState; }
		set { m_CurrentMoveState = value; }
	}

	private Rewired.Player m_Player;

	private int m_PlayerID = 0;
	
	void Awake()
	{
		// Only Rewired player 0 is read. Awake runs before any Update, so ReadKeyboardInput can
		// rely on m_Player being set.
		m_Player = Rewired.ReInput.players.GetPlayer(m_PlayerID);

		m_Multistick1 = new Multistick();
		m_Multistick2 = new Multistick();

		m_StaticInputMode = m_InputMode;

		// -1 means no finger is tracked yet.
		m_FirstID = -1;
		m_SecondID = -1;
	
	}

	void OnEnable()
	{
		// Re-enabling drops any CPU or toggled-off mode and starts with no movement.
		m_DeltaInput = m_InputMode = m_StaticInputMode;
		m_CurrentMoveState = INPUTMOVEMENT.NONE;
	}

	void OnDisable()
	{

	}

	// Use this for initialization
	void Start()
	{
	}
	
	/// <summary>
	/// Passing false switches input off and releases both sticks, so a finger held at that moment
	/// leaves no direction behind. Passing true restores the configured mode, not a CPU or toggled
	/// mode.
	/// </summary>
	public void SetInput( bool input_on )
	{
		if ( input_on )
		{ 
			m_InputMode = m_StaticInputMode;
		}
		else
		{
			m_InputMode = INPUTMODE.NONE;
			m_Multistick1.Up();
			m_Multistick2.Up();
		}
	}

	/// <summary>
	/// Changes both the live and the configured mode, so later resets return to this one.
	/// </summary>
	public void SetMode( INPUTMODE mode )
	{
		m_InputMode = m_StaticInputMode = mode;
	}

	/// <summary>
	/// Two calls make a round trip, for example TOUCH, then NONE with TOUCH saved, then TOUCH
	/// again.
	/// </summary>
	public void ToggleInput()
	{
		if ( m_InputMode == INPUTMODE.NONE )
			m_InputMode = m_DeltaInput;
		else
		{
			m_DeltaInput = m_InputMode;
			m_InputMode = INPUTMODE.NONE;
		}
	}

	public void ResetInputMode()
	{
		m_InputMode = m_StaticInputMode;
	}

	
	/// <summary>
	/// Clears movement only when it is already NONE, or when a matching key release was flagged
	/// during CPU control. Otherwise the direction set by the CPU stays. The input mode is never
	/// changed here.
	/// </summary>
	public void HaltMoveState()
	{
		if ( m_CurrentMoveState == INPUTMOVEMENT.NONE )
		{
			m_CurrentMoveState = INPUTMOVEMENT.NONE;
			m_StopWhenInControl = false;
		}
		else
		{
			if ( m_StopWhenInControl )
			{
				m_CurrentMoveState = INPUTMOVEMENT.NONE;
				m_StopWhenInControl = false;
			}
		}
	}

	public void CPUMoveRight()
	{
		// Switching to CPU stops Update from applying player input until the mode is set back by
		// SetInput, SetMode, ResetInputMode, ToggleInput or OnEnable.
		m_InputMode = INPUTMODE.CPU;
		m_CurrentMoveState = INPUTMOVEMENT.RIGHT;
	}

	public void CPUMoveLeft()
	{
		m_InputMode = INPUTMODE.CPU;
		m_CurrentMoveState = INPUTMOVEMENT.LEFT;
	}

	public void CPUStop()
	{
		m_InputMode = INPUTMODE.CPU;
		m_CurrentMoveState = INPUTMOVEMENT.NONE;
	}

	// Update is called once per frame
	void Update()
	{
		
		// Cleared before any early return, so the action never lasts beyond one frame, including
		// while paused.
		m_Action = false;

		// While paused no input is read and the movement state is left as it is.
		if ( Singleton<LevelStart>.Instance.IsPaused )
		{
			m_MouseDown = false;
			return;
		}

		if ( m_InputMode == INPUTMODE.NONE )
		{
			m_CurrentMoveState = INPUTMOVEMENT.NONE;
			return;
		}
		
		if ( m_InputMode == INPUTMODE.CPU )
		{
			if ( m_StaticInputMode == INPUTMODE.SIMULATED_TOUCH )
			{
				if ( Input.GetMouseButtonUp( 0 ) )
				{
				}
			}
			else if ( m_StaticInputMode == INPUTMODE.TOUCH )
			{
				if ( Input.touchCount == 0 )
				{
				}
			}
			else if ( m_StaticInputMode == INPUTMODE.KEYBOARD )
			{
				// Only a release that matches the current direction sets the flag. For example,
				// releasing Left while the CPU moves right does nothing.
				if ( (Input.GetKeyUp( KeyCode.RightArrow ) && m_CurrentMoveState == INPUTMOVEMENT.RIGHT )
		            || (Input.GetKeyUp( KeyCode.LeftArrow ) && m_CurrentMoveState == INPUTMOVEMENT.LEFT) )
				{
						m_StopWhenInControl = true;
				}
			}

			return;
		}

		if ( m_InputMode == INPUTMODE.KEYBOARD )
		{
			ReadKeyboardInput();
		}
		else if ( m_InputMode == INPUTMODE.TOUCH || m_InputMode == INPUTMODE.SIMULATED_TOUCH )
		{
			Vector3 viewpos = new Vector3();
			Vector2 pos = new Vector2();

			Vector3 cam_corner = Camera.main.transform.position;

			bool local_action = false;

			if ( m_InputMode == INPUTMODE.SIMULATED_TOUCH )
			{
				// The mouse acts as finger 0 on stick 1. A release while that stick is still in
				// BUTTON state counts as a tap action.
				pos = Input.mousePosition;
				viewpos = Camera.main.ScreenToViewportPoint( pos );

				m_Multistick1.Update( viewpos );

				if ( Input.GetMouseButtonDown( 0 ) )
				{
					m_Multistick1.Down( viewpos, 0 );
				}
				else if ( Input.GetMouseButtonUp( 0 ) )
				{
					if ( m_Multistick1.state == Multistick.State.BUTTON )
						local_action = true;

					m_Multistick1.Up();
				}
					// Runs every frame in this mode, with or without a click, so the stick keeps
					// its direction while the button is held.
					ProcessMultisticks(local_action);


				// The keyboard is read after the stick, so with the button up its axes decide the
				// state. While the button is held the keyboard is skipped, so a neutral axis
				// cannot cancel the stick's direction.
				if ( !Input.GetMouseButton( 0 ) )
					ReadKeyboardInput();
			}
			else
			{
				// With no touches, the multi-touch bookkeeping is reset, the keyboard takes over,
				// and any stick still held is released.
				if ( Input.touchCount == 0 )
				{
					m_LastTouchCount = 0;
					m_MultiTap = false;
					m_SwappedTouch = false;
					if ( !Input.GetMouseButton( 0 ) )
						ReadKeyboardInput();

					if ( m_Multistick1.InUse )
						m_Multistick1.Up();
					if ( m_Multistick2.InUse )
						m_Multistick2.Up();

				}
				else if ( Input.touchCount == 1 )
				{
					Touch touch = Input.GetTouch( 0 );
					pos = touch.position;
					viewpos = Camera.main.ScreenToViewportPoint( pos );

					// A single touch drives stick 2 only if that stick already owns this finger.
					// Otherwise it drives stick 1. Either way the other stick is released.
					Multistick current_stick = m_Multistick1;

					if ( touch.fingerId == m_Multistick2.fingerID )
					{
						current_stick = m_Multistick2;

						if ( m_Multistick1.InUse )
							m_Multistick1.Up();
					}
					else
					{
						if ( m_Multistick2.InUse )
							m_Multistick2.Up();
					}

					current_stick.Update( viewpos );

					if ( touch.phase == TouchPhase.Began )
					{
						current_stick.Down( viewpos, touch.fingerId );
						m_FirstID = touch.fingerId;
						m_MouseDown = true;
					}
					else if ( touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled )
					{
						if ( current_stick.state == Multistick.State.BUTTON )
							local_action = true;
						
						current_stick.Up();
						m_MouseDown = false;
						m_FirstID = -100;
					}
					m_LastTouchCount = 1;
					m_MultiTap = false;

				}
				else if ( Input.touchCount == 2 )
				{
					
					Touch touch1 = Input.touches[0];
					Touch touch2 = Input.touches[1];

					Multistick multi1 = m_Multistick1;
					Multistick multi2 = m_Multistick2;



					// Sticks follow fingers by fingerId. If both sticks are crossed relative to
					// the order of the touch array, the local references are swapped so each stick
					// keeps its own finger.
					if ( multi1.fingerID == touch2.fingerId && multi2.fingerID == touch1.fingerId )
					{
						multi1 = m_Multistick2;
						multi2 = m_Multistick1;
					}

					pos = touch1.position;
					viewpos = Camera.main.ScreenToViewportPoint( pos );

					multi1.Update( viewpos );

					pos = touch2.position;
					viewpos = Camera.main.ScreenToViewportPoint( pos );

					multi2.Update( viewpos );

					if ( touch1.phase == TouchPhase.Ended || touch1.phase == TouchPhase.Canceled )
					{
						if ( multi1.state == Multistick.State.BUTTON )
							local_action = true;
						
						multi1.Up();
					}

					if ( touch2.phase == TouchPhase.Ended || touch2.phase == TouchPhase.Canceled )
					{
						if ( multi2.state == Multistick.State.BUTTON )
							local_action = true;
						
						multi2.Up();
					}

					// Down gets the stick's stored tapPos, read after Update ran, because viewpos
					// now holds only touch2's position.
					if ( touch1.phase == TouchPhase.Began )
					{
						multi1.Down( multi1.tapPos, touch1.fingerId );
					}

					if ( touch2.phase == TouchPhase.Began )
					{
						multi2.Down( multi2.tapPos, touch2.fingerId );
					}

					m_LastTouchCount = 2;

				}

				// Runs once for every touch count, after all sticks have been updated.
				ProcessMultisticks( local_action );
				
				m_DeltaTouchCount = Input.touchCount;

			}
		}

	}

	/// <summary>
	/// The 0.1 dead zone works like this: h=0.5 gives RIGHT; h=0.05 with v=-0.5 gives DOWN, and it
	/// survives the neutral check because v is below -0.1; h=0.05 with v=0 gives NONE. Horizontal
	/// wins over down, and upward input counts as neutral. h=0.1 exactly first sets RIGHT, and the
	/// neutral check then turns it into NONE.
	/// </summary>
	void ReadKeyboardInput()
	{
		float h = m_Player.GetAxisRaw( "Horizontal" );
		float v = m_Player.GetAxisRaw( "Vertical" );

		if ( h >= 0.1f )
			m_CurrentMoveState = INPUTMOVEMENT.RIGHT;
		else if ( h <= -0.1f )
			m_CurrentMoveState = INPUTMOVEMENT.LEFT;
		else if ( v <= -0.1f )
		{
			m_CurrentMoveState = INPUTMOVEMENT.DOWN;
		}
		
		if ( Mathf.Abs( h ) <= 0.1f && v >= -0.1f )
			m_CurrentMoveState = INPUTMOVEMENT.NONE;

		// Both action buttons set the same flag, and each also calls BombCount.Button, so pressing
		// both in one frame calls it twice.
		if ( m_Player.GetButtonDown( "Action" ) )
		{
			m_Action = true;

			BombCount.Button();
		}
		
		if ( m_Player.GetButtonDown( "Action2" ) )
		{
			m_Action = true;

			BombCount.Button();
		}

		// Escape only broadcasts a pause request and leaves the movement state unchanged.
		if ( m_Player.GetButtonDown( "Escape" ) )
			Messenger.Broadcast( "PausePressed" );
		
	}

	/// <summary>
	/// WhichStick picks the stick to follow. If it returns null the state is left as it was, and
	/// when both directions are set, right wins over left.
	/// </summary>
	void ProcessMultisticks( bool local_action )
	{
		Multistick active_stick = Multistick.WhichStick(m_Multistick1, m_Multistick2);

		if ( active_stick != null )
		{
			if ( active_stick.right )
				m_CurrentMoveState = INPUTMOVEMENT.RIGHT;
			else if ( active_stick.left )
				m_CurrentMoveState = INPUTMOVEMENT.LEFT;
			else
				m_CurrentMoveState = INPUTMOVEMENT.NONE;
		}

		if ( local_action )
			m_Action = true;
	}

	void ProcessJoystickInputs( GameObject object_instance, Joystick joystick, bool local_action )
	{
		if ( object_instance.activeInHierarchy )
		{
			joystick.m_Thumb.transform.position = joystick.ViewCoord;

			if ( joystick.Right )
			{
				joystick.Moved = true;
				m_CurrentMoveState = INPUTMOVEMENT.RIGHT;
			}
			else if ( joystick.Left )
			{
				joystick.Moved = true;
				m_CurrentMoveState = INPUTMOVEMENT.LEFT;
			}
			else
			{
				m_CurrentMoveState = INPUTMOVEMENT.NONE;
			}
			
			if ( local_action )
			{
				m_Action = true;
			}

		}
		else
		{
			if ( local_action && !joystick.Right && !joystick.Left  && !joystick.Moved )
				m_Action = true;

			joystick.Moved = true;

			m_CurrentMoveState = INPUTMOVEMENT.NONE;
		}
	}

	Touch GetTouchWithFingerID( int id )
	{
		Touch to_return = new Touch();

		for ( int i = 0 ; i < Input.touches.Length ; ++i )
		{
			if ( id ==  Input.touches[i].fingerId )
				to_return = Input.touches[i];
		}

		return to_return;
	}
}
