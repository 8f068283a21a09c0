/*
 * Removes the LoopListView2 component from the block's own GameObject if it has one, finishing in
 * the same frame.
 */
using System;
using UnityEngine;

namespace Ublockly.Block.ScrollView
{
    [BlockAttribute(BlockAttribute.CrossFrameType.No, Category = "UI")]
    [Serializable]
    class RemoveLoopListView : Command
    {
        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            SuperScrollView.LoopListView2 res = go.GetComponent<SuperScrollView.LoopListView2>();

            if (res != null)
            {
                GameObject.Destroy(res);
            }

            return false;
        }
    }
}
