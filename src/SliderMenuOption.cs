/*
 * A menu slider drawn as a row of pip images. Its value comes from the saved pref under m_PrefsID,
 * or m_DefaultVal if there is none. The first m_CurrentValue pips use the positive sprite and the
 * rest the negative one. UpdateValue steps the value within the min and max, redraws the pips and
 * broadcasts the new value under m_EventID; this class never writes the pref itself.
 * UpdateSelection changes the text colour and switches between the selected and unselected sprite
 * sets.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;

public class SliderMenuOption : MonoBehaviour, IMenuOption
{

	[System.Serializable]
	public struct PipSprite
	{
		public Sprite	m_PositiveSprite;
		public Sprite	m_NegativeSprite;
	}

	public int m_MinVal;
	public int m_MaxVal;

	public int m_DefaultVal;

	public string				m_EventID;
	
	public string 				m_PrefsID;


	public Text				m_ThisText;

	public float					m_Width;
	
	public Transform		m_LinkedObj;

	/// <summary>
	/// Index 0 is the selected look and index 1 the unselected look. SwapSliderSelection picks
	/// between them.
	/// </summary>
	public PipSprite[]		m_PipSprites;

	[SerializeField]	
	private List<Image>		m_Pips;

	private int m_CurrentValue;

	/// <summary>
	/// Setup runs from both methods, so the value is read again from prefs on each enable. On the
	/// first activation it runs twice.
	/// </summary>
	void OnEnable() { Setup(); }
	void Awake() { Setup(); }

	void Setup()
	{
		m_CurrentValue = m_DefaultVal;

		if ( SaveManager.HasKey( m_PrefsID ) )
		{
			m_CurrentValue = SaveManager.GetInt( m_PrefsID );
		}

		for ( int i = 0 ; i < m_MaxVal ; ++i )
		{
			//pips are always the same sprite
			Image pip = m_Pips[ i ];


			Sprite sprite = (i < m_CurrentValue) ? m_PipSprites[ 0 ].m_PositiveSprite : m_PipSprites[ 0 ].m_NegativeSprite;			

			pip.sprite = sprite;
			RectTransform rt = pip.GetComponent<RectTransform>();
			// Each pip is sized to its sprite's rect, so it shows at the sprite's native pixel
			// size.
			rt.sizeDelta = sprite.rect.size;

			rt.localScale = Vector3.one;

			// Pips are spaced evenly across m_Width. For example, a width of 200 with a max of 10
			// puts them at x = 0, 20, up to 180.
			pip.GetComponent<RectTransform>().localPosition = new Vector3( m_Width / m_MaxVal * i, 0f );

		}
	}
	
	public void UpdateSelection( bool is_selected )
	{
		if ( is_selected )
		{
			// The text scales to (1.2, 0.2) and back over two 0.05-second yoyo loops. The
			// independent update lets it run while the time scale is 0.
			m_ThisText.GetComponent<RectTransform>().DOScale( new Vector3( 1.2f, 0.2f ), 0.05f ).SetLoops( 2, LoopType.Yoyo ).SetUpdate( UpdateType.Normal, true );
			m_ThisText.color = Singleton<OptionsManager>.Instance.m_ActiveColor;
			SwapSliderSelection( true );
		}
		else
		{
			m_ThisText.color = Singleton<OptionsManager>.Instance.m_InactiveColor;
			SwapSliderSelection( false );
			
		}
	}
	
	public void SwapSliderSelection( bool selected )
	{
		int sprite_selector = selected ? 0 : 1;
		
		for (int i = 0; i < m_MaxVal; ++i) 
		{
			m_Pips[ i ].sprite = (i < m_CurrentValue) ? m_PipSprites[ sprite_selector ].m_PositiveSprite : m_PipSprites[ sprite_selector ].m_NegativeSprite;		
		}
	}
	
	public void UpdateValue( bool positive )
	{
		// At a limit the value does not change, but the sound still plays and the value is still
		// broadcast.
		if ( positive && m_CurrentValue < m_MaxVal )
		{
			m_CurrentValue++;
		}
		else if ( !positive && m_CurrentValue > m_MinVal )
		{
			m_CurrentValue--;
		}

		Messenger<string>.Broadcast("PlaySound", "MenuNavHorizontal");
		for ( int i = 0 ; i < m_Pips.Count ; ++i )
		{
			// Redraws with sprite set 0, the selected look.
			m_Pips[ i ].sprite = (i < m_CurrentValue) ? m_PipSprites[ 0 ].m_PositiveSprite : m_PipSprites[ 0 ].m_NegativeSprite;			
		}

		FireChoice();
	}
	
	public void FireChoice()
	{
		// Listeners receive the value as an int under m_EventID, and a missing listener is
		// allowed.
		Messenger<int>.Broadcast( m_EventID, m_CurrentValue, MessengerMode.DONT_REQUIRE_LISTENER );

		Debug.Log( m_EventID );
		Debug.Log( m_CurrentValue );
	}

	public void DoAction()
	{

	}


}
