/*
 * Keeps one static instance per MonoBehaviour subclass. Awake registers the current object.
 * Instance creates a new GameObject named after T when there is none, or when the last one was
 * destroyed, since Unity's == treats a destroyed object as null.
 */
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject obj = new GameObject(typeof(T).Name);
                instance = obj.AddComponent<T>();
            }
            return instance;
        }
    }
    protected virtual void Awake()
    {
        // Subclasses that override Awake must call this, or Instance will create a second object.
        instance = this as T;
    }
}
