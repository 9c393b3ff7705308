using UnityEngine;

public static class GameObjectExtensions
{
    public static bool HasComponent<T>(this GameObject gameObject)
    {
        return gameObject.GetComponent<T>() != null;
    }

    public static void SetLayers(this GameObject gameObject, int layer)
    {
        gameObject.layer = layer;
        // Iterating a Transform gives only direct children; the recursion reaches every
        // descendant.
        foreach(Transform child in gameObject.transform)
        {
            SetLayers(child.gameObject, layer);
        }
    }

    // whether it's disappearing or appearing, act on some arbitrary subset of components on the game object's children
    public static void ActOnChildren<T>(this GameObject gameObject, System.Action<T> a)
    {
        // The results include components on this object itself. Components on inactive children
        // are skipped.
        T[] components = gameObject.GetComponentsInChildren<T>();

        foreach(T component in components)
        {
            a.Invoke(component);
        }
    }
}
