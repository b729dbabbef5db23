/*
 * Holds an active and an inactive colour, white and gray unless the scene sets them.
 */
using UnityEngine;

public class OptionsManager : MonoBehaviour
{
	public Color m_ActiveColor = Color.white;
	public Color m_InactiveColor = Color.gray;
}
