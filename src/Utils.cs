using UnityEngine;

public static class Utils
{
    public static Vector3 Vector2to3(Vector2 v)
    {
        return new Vector3(v.x, v.y, 0f);
    }

    public static Vector2 Vector3to2(Vector3 v)
    {
        return new Vector2(v.x, v.y);
    }

    /// <summary>
    /// The world width and height that an orthographic camera shows.
    /// </summary>
    public static Vector2 GetWidthHeight(Camera cam)
    {
        float height = cam.orthographicSize * 2f;
        return new Vector2(height * cam.aspect, height);
    }

    public static bool IsLayerInMask(LayerMask mask, int layer)
    {
        return (mask.value & (1 << layer)) != 0;
    }
}
