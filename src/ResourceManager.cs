/*
 * Loads an asset by its path under a Resources folder, or returns null.
 */
using UnityEngine;

public static class ResourceManager
{
    public static T Load<T>(string path) where T : Object
    {
        return Resources.Load<T>(path);
    }
}
