using UnityEngine;

/// <summary>
/// Builds levels from their files. In test mode every object counts as on the current level.
/// </summary>
public class LevelImporter : MonoBehaviour
{
	public bool m_TestMode;
}
