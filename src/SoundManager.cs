/*
 * Plays named clips from m_Clips through one AudioSource, taken from the object or added in Awake.
 * While enabled it answers "PlaySound" broadcasts one-shot at full volume and pitch. Direct calls
 * can loop, which replaces the source's clip. An unknown name only logs. Pitch is set on the
 * shared source on both paths.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the clips in m_Clips by name, for PlaySound calls and "PlaySound" broadcasts.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public List<AudioClip> m_Clips;

	private AudioSource m_Source;

	void Awake()
	{
		m_Source = GetComponent<AudioSource>() ?? gameObject.AddComponent<AudioSource>();
	}

	void OnEnable()
	{
		Messenger<string>.AddListener( "PlaySound", PlaySound );
	}

	void OnDisable()
	{
		Messenger<string>.RemoveListener( "PlaySound", PlaySound );
	}

	void PlaySound( string name )
	{
		PlaySound( name, 1f, false, 1f );
	}

	public void PlaySound( string name, float volume, bool loop, float pitch )
	{
		AudioClip clip = m_Clips.Find( c => c.name == name );

		if ( clip == null )
		{
			Debug.Log( "<color=red>REQUESTED NON-EXISTING SOUND: " + name + "</color=red>" );
			return;
		}

		m_Source.pitch = pitch;

		if ( loop )
		{
			m_Source.clip = clip;
			m_Source.volume = volume;
			m_Source.loop = true;
			m_Source.Play();
		}
		else
		{
			m_Source.PlayOneShot( clip, volume );
		}
	}
}
