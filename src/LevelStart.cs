using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The running level: which level the player is on, the player, whether the game is paused
/// ("PausePressed" toggles it) and the secret rooms found so far.
/// </summary>
public class LevelStart : MonoBehaviour
{
	public LevelImporter m_Importer;
	public GameObject m_Player;
	public Transform m_CurrentLevel;
	public List<string> m_SecretRoomsEntered = new List<string>();

	private bool m_IsPaused;
	private bool m_IsPlayerDead;

	public bool IsPaused
	{
		get { return m_IsPaused; }
	}

	public bool IsPlayerDead
	{
		get { return m_IsPlayerDead; }
		set { m_IsPlayerDead = value; }
	}

	public LevelImporter Importer
	{
		get { return m_Importer; }
	}

	public GameObject Player
	{
		get { return m_Player; }
	}

	void OnEnable()
	{
		Messenger.AddListener( "PausePressed", PausePressed );
	}

	void OnDisable()
	{
		Messenger.RemoveListener( "PausePressed", PausePressed );
	}

	void PausePressed()
	{
		m_IsPaused = !m_IsPaused;
	}

	public string GetCurrentLevelName()
	{
		return m_CurrentLevel != null ? m_CurrentLevel.name : string.Empty;
	}
}
