/*
 * Plays the secret-revealed sound once per secret room. The first trigger adds the name of the
 * level object referenced by this object's TileData to LevelStart's list of entered rooms; later
 * triggers for the same room play nothing.
 */
using UnityEngine;

public class SecretSoundTrigger : MonoBehaviour
{	
	// Use this for initialization
	void Start()
	{
	
	}

	public void TriggerSound()
	{
		if ( !Singleton<LevelStart>.Instance.m_SecretRoomsEntered.Contains( gameObject.GetComponent<TileData>().m_LevelRef.gameObject.name ) )
		{
			Singleton<LevelStart>.Instance.m_SecretRoomsEntered.Add( gameObject.GetComponent<TileData>().m_LevelRef.gameObject.name );
			Singleton<SoundManager>.Instance.PlaySound( "Secret_revealed", 0.8f, false, 1f );
		}
	}
}
