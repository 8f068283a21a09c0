/*
 * Keeps a reusable pool of UI GameObjects cloned from a prefab, along with a block that builds
 * such a pool from its inputs. CreateGoPool evaluates its prefab, count and parent inputs and
 * calls Init, which deactivates the prefab and pre-creates that many inactive clones. GetItem
 * takes an item from the deferred-recycle list first, then from the inactive list, and clones a
 * new one only if both are empty. RecycleItem only queues an item; ClearTmpRecycledItem later
 * deactivates queued items and moves them to the inactive list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ublockly.SystemBlocks.ItemPool
{
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.No, Category = "System", PreviousConnection = null, nextStatement = null)]
    public class CreateGoPool : InputValue<GameObjectPool>
    {
        [SerializeField] [BlockField("prefab", 1)] public InputValue<GameObject> prefabInput;
        [SerializeField] [BlockField("createCount", 2)] public InputValue<float> createCountInput;
        [SerializeField] [BlockField("parent", 3)] public InputValue<RectTransform> parentInput;

        public override GameObjectPool RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            GameObject prefabObj = prefabInput.Run(ubb);
            // The count input is a float and the cast truncates toward zero, so 2.9 creates 2
            // items and any value below 1 creates none.
            int createCount = (int) createCountInput.Run(ubb);
            RectTransform parent = parentInput.Run(ubb);

            GameObjectPool goPool = new GameObjectPool();

            goPool.Init(prefabObj, createCount, parent);

            return goPool;
        }
    }

    //从缓冲池引用获取方为item添加Pooled组件，只用于回收到自己的缓冲池里面
    public class Pooled : MonoBehaviour
    {
        /// <summary>
        /// Set by CreateItem to the pool that cloned this item.
        /// </summary>
        public GameObjectPool pool;
    }

    public class GameObjectPool
    {
        GameObject mPrefabObj;
        string mPrefabName;
        int mInitCreateCount = 1;
        /// <summary>
        /// Items handed back through RecycleItem but not yet deactivated; GetItem reuses these
        /// first, last in first out.
        /// </summary>
        List<GameObject> mTmpPooledItemList = new List<GameObject>();
        /// <summary>
        /// Inactive items ready for reuse, filled by Init and by ClearTmpRecycledItem.
        /// </summary>
        List<GameObject> mPooledItemList = new List<GameObject>();
        RectTransform mItemParent = null;


        public void Init(GameObject prefabObj, int createCount, RectTransform parent)
        {
            this.mPrefabObj = prefabObj;
            mPrefabName = mPrefabObj.name;
            this.mInitCreateCount = createCount;
            this.mItemParent = parent;
            // The prefab object itself is switched off, so clones start inactive until CreateItem
            // activates them.
            this.mPrefabObj.SetActive(false);

            // Each pre-created item goes straight to the inactive list: a count of 3 leaves 3
            // inactive clones under the parent.
            for (int i = 0; i < mInitCreateCount; i++)
            {
                GameObject item = CreateItem();
                RecycleItemReal(item);
            }
        }

        public GameObject GetItem()
        {
            mCurItemIdCount += 1;
            GameObject resItem = null;
            // Queued items take priority, so an item passed to RecycleItem can be handed out again
            // before ClearTmpRecycledItem runs.
            if (mTmpPooledItemList.Count > 0)
            {
                int lastIndex = mTmpPooledItemList.Count - 1;
                resItem = mTmpPooledItemList[lastIndex];
                mTmpPooledItemList.RemoveAt(lastIndex);
                resItem.gameObject.SetActive(true);
            }
            else
            {
                int count = mPooledItemList.Count;
                // Both lists are empty, so a fresh clone is made; CreateItem has already activated
                // it.
                if (count == 0)
                {
                    resItem = CreateItem();
                }
                else
                {
                    resItem = mPooledItemList[count - 1];
                    mPooledItemList.RemoveAt(count - 1);
                    resItem.gameObject.SetActive(true);
                }
            }
            return resItem;
        }

        public void DestroyAllItem()
        {
            // Flushing the queue first means queued items are destroyed too; items currently
            // handed out are in neither list and survive.
            ClearTmpRecycledItem();
            for (int i = 0, count = mPooledItemList.Count; i < count; ++i)
            {
                // DestroyImmediate removes each object at once rather than at the end of the
                // frame.
                GameObject.DestroyImmediate(mPooledItemList[i].gameObject);
            }
            mPooledItemList.Clear();
        }

        public GameObject CreateItem()
        {
            GameObject resItem = GameObject.Instantiate(mPrefabObj, Vector3.zero, Quaternion.identity,
                mItemParent);

            // An existing Pooled component is kept only if its pool is this one; otherwise
            // creation throws. A missing one is added and bound to this pool.
            Pooled itemIdle = resItem.GetComponent<Pooled>();
            if (itemIdle == null)
            {
                itemIdle = resItem.AddComponent<Pooled>();
                itemIdle.pool = this;
            }
            else
            {
                if (itemIdle.pool != this)
                {
                    throw new Exception("Items in pool must belong this pool.");
                }
            }
            resItem.SetActive(true);
            // Requires a RectTransform on the clone; it is reset to unit scale, zero anchored
            // position and zero rotation under the parent.
            RectTransform rect = resItem.GetComponent<RectTransform>();
            rect.localScale = Vector3.one;
            rect.anchoredPosition3D = Vector3.zero;
            rect.localEulerAngles = Vector3.zero;
            return resItem;
        }

        void RecycleItemReal(GameObject item)
        {
            item.gameObject.SetActive(false);
            mPooledItemList.Add(item);
        }

        /// <summary>
        /// Only queues the item; it stays active until ClearTmpRecycledItem is called.
        /// </summary>
        public void RecycleItem(GameObject item)
        {
            mTmpPooledItemList.Add(item);
        }

        public void ClearTmpRecycledItem()
        {
            int count = mTmpPooledItemList.Count;
            if (count == 0)
            {
                return;
            }
            // Each queued item is deactivated and moved to the inactive list, then the queue is
            // emptied in one step.
            for (int i = 0; i < count; i++)
            {
                RecycleItemReal(mTmpPooledItemList[i]);
            }
            mTmpPooledItemList.Clear();
        }


        static int mCurItemIdCount = 0;
    }
}
