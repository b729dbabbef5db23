using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Names the platforms a menu item is for. Items without it are for every platform.
/// </summary>
public class PlatformActiveOn : MonoBehaviour
{
	public RuntimePlatform[] m_Platforms;

	/// <summary>
	/// Drops from items, and hides, every item that is not for Application.platform.
	/// </summary>
	public static void RemoveUnsupported( List<GameObject> items )
	{
		items.RemoveAll( item =>
		{
			PlatformActiveOn on = item.GetComponent<PlatformActiveOn>();
			if ( on == null || System.Array.IndexOf( on.m_Platforms, Application.platform ) >= 0 )
				return false;

			item.SetActive( false );
			return true;
		} );
	}
}
