/*
 * Static access point for shared services: an SN manager, a config manager, an object pool, a
 * block logger and a hidden scene GameObject that holds disposables. The static constructor fills
 * the config manager and the logger, trying editor-only types by reflection and falling back to
 * dummy implementations. Both are therefore non-null once it has run. The SN manager and the
 * hidden object are created lazily on first use.
 */
using System;
using UnityEngine;
namespace Ublockly
{
    public sealed class UBlocklyManager
    {
        private static GameObject globalObjectManager;
        
        public static int UBlockBehaverCreated = 0;
        /// <summary>
        /// Created on first read. The setter ignores any assignment.
        /// </summary>
        public static SNManager SNManager
        {
            
            get
            {
                if (_SNManager == null)
                {
                    _SNManager = new SNManager();
                }
                return _SNManager;
            }

            private set { }
        }

        private static SNManager _SNManager = null;
        public static SNManager GetSNManager()
        {
            return SNManager;
            
        }
        
        private static IConfigManager configManager = null;
        public static IConfigManager GetConfigManager()
        {
            return configManager;
        }
        
        private static ObjectPoolManager objectPoolManager;

        public static ObjectPoolManager ObjectPoolManager
        {
            get { return objectPoolManager; }
        }

        public static ObjectPoolManager GetObjectPoolManager()
        {
            return objectPoolManager;
        }

        static UBlocklyManager()
        {
            objectPoolManager = new ObjectPoolManager();
            // The editor types are located by full name with no compile-time reference. If the
            // lookup or the as-cast fails, the field stays null and the dummy below is used.
            if (Application.isEditor)
            {
                Type type = TypeUtil.FindTypeByFullname("UblocklyDatabase.Editor.UblocklyConfigManager", false);
                if (type != null)
                {
                    configManager = Activator.CreateInstance(type) as IConfigManager;
                }
                
                Type blockLoggerType = TypeUtil.FindTypeByFullname("UblocklyEditor.BlockLogger", false);
                if (blockLoggerType != null)
                {
                    BlockLogger = Activator.CreateInstance(blockLoggerType) as IBLockLogger;
                }
            }
            if (configManager == null)
            {
                configManager = new DummyConfigManager();
            }
            if (BlockLogger == null)
            {
                BlockLogger = new DummyBlockLogger();
            }
        }

        private static GameObject GetGlobalObjectManager()
        {
            // Unity's == treats a destroyed GameObject as null, so a destroyed manager object is
            // recreated on next use.
            if (globalObjectManager == null)
            {
                globalObjectManager = new GameObject();
                // Hidden from the hierarchy, never saved with scenes or builds, and kept alive
                // when unused assets are unloaded.
                globalObjectManager.hideFlags = HideFlags.HideInHierarchy|HideFlags.DontSaveInBuild|HideFlags.DontSaveInEditor|HideFlags.DontUnloadUnusedAsset;
                // The recursive call returns the field just assigned, so the component lands on
                // the same new object.
                GetGlobalObjectManager().AddComponent<GlobalObjectManager>();
            }
            return globalObjectManager;
        }

        /// <summary>
        /// Registers d in the component's DisposableSet, creating the hidden object first when
        /// needed.
        /// </summary>
        public static void AddManagerGameObjectInSence(IDisposable d)
        {
            var globalObjectManager = GetGlobalObjectManager().GetComponent<GlobalObjectManager>();
            globalObjectManager.DisposableSet.Add(d);
        }

        public static IBLockLogger BlockLogger;
    }
}
