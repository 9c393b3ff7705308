/*
 * Small list helpers. Act runs an action on each element in order. Filter and Map return new lists
 * and leave the source untouched, and Combine returns a copy with another sequence appended.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class ListExtensions
{
    public static void Act<T>(this List<T> toMap, System.Action<T> todo)
    {
        for (int i = 0; i < toMap.Count; ++i) todo.Invoke(toMap[i]);
    }

    public static List<T> Filter<T>(this List<T> toFilter, System.Predicate<T> p)
    {
        List<T> mapped = new List<T>();

        for (int i = 0; i < toFilter.Count; ++i)
        {
            if (p.Invoke(toFilter[i]))
            {
                mapped.Add(toFilter[i]);
            }
        }

        return mapped;
    }

    /// <summary>
    /// Map keeps the element type T, and it presets the new list's capacity to the source count.
    /// </summary>
    public static List<T> Map<T>(this List<T> toMap, System.Func<T, T> todo)
    {
        List<T> mapped = new List<T>(toMap.Count);

        for (int i = 0; i < toMap.Count; ++i) mapped.Add(todo.Invoke(toMap[i]));

        return mapped;
    }

    public static List<T> Combine<T>(this List<T> list, IEnumerable<T> otherList)
    {
        // The source list is copied first, so the caller's list is never modified.
        List<T> newList = new List<T>(list);
        newList.AddRange(otherList);

        return newList;
    }
}
