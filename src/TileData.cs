using UnityEngine;

/// <summary>
/// The level a tile belongs to: m_LevelRef is that level's root, named after the level.
/// </summary>
public class TileData : MonoBehaviour
{
	public Transform m_LevelRef;
}
