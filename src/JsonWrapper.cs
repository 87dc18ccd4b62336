/*
 * Converts arrays to and from JSON through a serializable wrapper with an Items field, because
 * JsonUtility works on objects rather than on top-level arrays.
 */
using System;
using UnityEngine;

public static class JsonWrapper
{
    [Serializable]
    private class Wrapper<T>
    {
        public T[] Items;
    }

    internal static T[] FromJson<T>(string data)
    {
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(data);

        return wrapper.Items;
    }

    internal static string ToJson<T>(T[] data)
    {
        Wrapper<T> wrapper = new Wrapper<T> { Items = data };
        return JsonUtility.ToJson(wrapper);
    }

    internal static string ToJson<T>(T[] data, bool prettyPrint)
    {
        Wrapper<T> wrapper = new Wrapper<T> { Items = data };
        return JsonUtility.ToJson(wrapper, prettyPrint);
    }
}
