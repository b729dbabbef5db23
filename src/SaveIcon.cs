/*
 * Shows an image while a save is running. SaveStarted enables it and kills any hide that is still
 * pending. SaveComplete schedules hiding one second later on an unscaled timer tied to this
 * gameObject. Listeners are registered only while the object is enabled.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class SaveIcon : MonoBehaviour
{

	Image m_Image;

	bool m_CanPlayStart = true;

	void Awake()
	{
		m_Image = GetComponent<Image>();
	}

	void OnEnable()
	{
		Messenger.AddListener( "SaveStarted", SaveStarted );
		Messenger.AddListener( "SaveComplete", SaveComplete );
	}

	void OnDisable()
	{
		Messenger.RemoveListener( "SaveStarted", SaveStarted );
		Messenger.RemoveListener( "SaveComplete", SaveComplete );
	}

	void SaveStarted()
	{
		if ( m_CanPlayStart )
		{
			m_Image.enabled = true;
			// Killing by the gameObject cancels a delayed hide from an earlier SaveComplete, so
			// the icon stays visible for the new save.
			DG.Tweening.DOTween.Kill( this.gameObject );
		}
	}

	void SaveComplete()
	{
		DOVirtual.DelayedCall( 1f, () => 
		{
			m_CanPlayStart = false;
			
			// Checked because the delayed call can run after the object has been destroyed.
			if ( m_Image != null )
				m_Image.enabled = false;
		}, true ).SetTarget( this.gameObject ).OnComplete( () =>
		{
			m_CanPlayStart = true;
		} );

	}

}
