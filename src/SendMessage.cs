using UnityEngine;

/// <summary>
/// A menu item whose action broadcasts m_Event once, until the menu re-arms it through HasFired.
/// </summary>
public class SendMessage : MonoBehaviour, IMenuOption
{
	public string m_Event;

	private bool m_HasFired;

	public bool HasFired
	{
		get { return m_HasFired; }
		set { m_HasFired = value; }
	}

	public void UpdateSelection( bool is_selected )
	{
	}

	public void UpdateValue( bool positive )
	{
	}

	public void DoAction()
	{
		if ( !m_HasFired )
		{
			m_HasFired = true;
			Messenger.Broadcast( m_Event );
		}
	}
}
