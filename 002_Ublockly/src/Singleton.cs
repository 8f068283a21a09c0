/*
 * Creates one T with its parameterless constructor on the first Instance access; Dispose is an
 * empty virtual hook for subclasses.
 */
using System;
using UnityEngine;

public class Singleton<T> : IDisposable where T : new()
{

    private static T instance;
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
    }
    public virtual void Dispose()
    {

    }
}
