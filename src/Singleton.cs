using UnityEngine;

/// <summary>
/// The one T in the scene, or null when there is none.
/// </summary>
public static class Singleton<T> where T : Object
{
    public static T Instance
    {
        get { return Object.FindObjectOfType<T>(); }
    }
}
