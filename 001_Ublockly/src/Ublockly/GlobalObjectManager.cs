/*
 * Keeps a GameObject alive across scene loads. Every object in its DisposableSet is disposed when
 * the component is destroyed or when the application quits.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ublockly
{
    ///<summary>
    /// 支持多场景共用的GameObject
    ///</summary>
    internal class GlobalObjectManager : MonoBehaviour
    {
        public void Awake()
        {
            // Without this, the next scene load would destroy the object before its disposables
            // are released.
            DontDestroyOnLoad(this.gameObject);
        }

        public void Start()
        {

        }

        public void OnDestroy()
        {
            DestoryDisposables();
        }

        public void OnApplicationQuit()
        {
            DestoryDisposables();
        }

        public void DestoryDisposables()
        {
            foreach (System.IDisposable disposable in DisposableSet)
            {
                // A Dispose that throws is only logged, so the remaining entries in the set are
                // still disposed.
                try
                {
                    disposable.Dispose();
                }
                catch (System.Exception e)
                {
                    Debug.LogWarning(e);
                }
            }
        }
        /// <summary>
        /// 销毁或退出应用时会触发Dispose
        /// </summary>
        public HashSet<System.IDisposable> DisposableSet = new HashSet<System.IDisposable>();

    }
}
