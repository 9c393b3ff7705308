using System.Collections.Generic;
using UnityEngine;

public static class ComponentFilters  {

    // make a list of components that have a certain Component
    public static List<T> GetComponentsInList<T>(List<GameObject> gameObjects)
    {
        List<T> componentList = new List<T>();

        foreach(GameObject gameObject in gameObjects)
        {
            // Objects without a T are skipped, so the result can be shorter than the input. Input
            // order is kept.
            if(gameObject.HasComponent<T>())
            {
                componentList.Add(gameObject.GetComponent<T>());
            }
        }

        return componentList;
    }
}
