// Stand-in for the SuperScrollView library: own replacement of the members this project calls (a list view that
// asks a callback for each item and lays the items out top to bottom in the ScrollRect's content).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SuperScrollView
{
    public class LoopListViewItem2 : MonoBehaviour
    {
        public int ItemIndex { get; set; }
        public LoopListView2 ParentListView { get; set; }
    }

    public class LoopListView2 : MonoBehaviour
    {
        readonly List<LoopListViewItem2> items = new List<LoopListViewItem2>();
        Func<LoopListView2, int, LoopListViewItem2> onGetItemByIndex;
        public ListItemArrangeType ArrangeType { get; set; }
        public int ItemTotalCount { get; private set; }
        public int ShownItemCount { get { return items.Count; } }

        RectTransform Content
        {
            get
            {
                var scroll = GetComponent<ScrollRect>();
                return scroll != null && scroll.content != null ? scroll.content : (RectTransform)transform;
            }
        }

        /// <summary>清掉旧的条目, 然后对每个下标调回调取条目.</summary>
        public void InitListView(int itemTotalCount, Func<LoopListView2, int, LoopListViewItem2> onGetItemByIndex, object initParam = null)
        {
            this.onGetItemByIndex = onGetItemByIndex;
            SetListItemCount(itemTotalCount);
        }

        public void SetListItemCount(int itemCount)
        {
            foreach (var item in items) if (item != null) Destroy(item.gameObject);
            items.Clear();
            ItemTotalCount = Mathf.Max(0, itemCount);
            float y = 0f;
            // This stub asks the callback for every index at once and keeps every item.
            // SuperScrollView instead asks only for the items in view and recycles them as the
            // list scrolls, so ShownItemCount here equals the count of non-null items rather than
            // the visible ones.
            for (int i = 0; i < ItemTotalCount; i++)
            {
                var item = onGetItemByIndex(this, i);
                if (item == null) continue;
                item.ItemIndex = i;
                var rt = item.transform as RectTransform;
                float h = rt != null ? rt.rect.height : 0f;
                if (rt != null) rt.anchoredPosition = new Vector2(0f, ArrangeType == ListItemArrangeType.BottomToTop ? y : -y);
                y += h;
                items.Add(item);
            }
        }

        public LoopListViewItem2 GetShownItemByItemIndex(int index)
        {
            return items.Find(i => i != null && i.ItemIndex == index);
        }

        /// <summary>把回调做好的物体放进列表的内容里, 当作一个条目.</summary>
        public LoopListViewItem2 NewListViewItem(GameObject itemObject)
        {
            if (itemObject == null) return null;
            itemObject.transform.SetParent(Content, false);
            itemObject.SetActive(true);
            var item = itemObject.GetComponent<LoopListViewItem2>() ?? itemObject.AddComponent<LoopListViewItem2>();
            item.ParentListView = this;
            return item;
        }
    }
}
