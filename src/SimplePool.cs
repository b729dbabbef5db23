using UnityEngine;

public static class SimplePool
{
	/// <summary>
	/// Returns the object to its pool: it is deactivated, and its OnEnable readies it when it is
	/// taken out again.
	/// </summary>
	public static void Despawn( GameObject obj )
	{
		obj.SetActive( false );
	}
}
