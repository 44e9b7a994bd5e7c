/*
 * Small helpers: copies of a Vector3 with one axis replaced, thousands separators fixed by the
 * invariant culture, and loops that destroy or hide every child of a Transform.
 */
using System.Globalization;
using UnityEngine;

public static class mgExtensions
{
    public static Vector3 newX(this Vector3 v, float x)
    {
        // v is a struct copy, so the caller's vector keeps its old x.
        v.x = x;
        return v;
    }

    public static Vector3 newY(this Vector3 v, float y)
    {
        v.y = y;
        return v;
    }

    // 1234 gives "1,234".
    public static string commas(this int n)
    {
        return n.ToString("#,0", CultureInfo.InvariantCulture);
    }

    public static string Commas(int n)
    {
        return n.commas();
    }

    public static void DestroyChildren(this Transform tf)
    {
        foreach (Transform child in tf)
        {
            // Destroy takes effect after the current frame's update, so every child is still
            // visited.
            Object.Destroy(child.gameObject);
        }
    }

    public static void HideChildren(Transform tf)
    {
        foreach (Transform child in tf)
        {
            child.gameObject.SetActive(false);
        }
    }

    public static bool GetActive(this GameObject go)
    {
        return go.activeSelf;
    }
}
