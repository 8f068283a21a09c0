/*
 * Removes the LoopListView2 component from the GameObject given by the Target input, if present,
 * finishing in the same frame.
 */
using System;
using UnityEngine;

namespace Ublockly.Block.ScrollView
{
    [BlockAttribute(BlockAttribute.CrossFrameType.No, Category = "UI")]
    [Serializable]
    class RemoveLoopListViewOnOther : Command
    {
        [SerializeField]
        [BlockField("Target", 1)]
        public InputValue<GameObject> Target;

        public override bool RunInternal(GameObject _go, UBlockBehaviour ubb)
        {
            GameObject go = Target.Run(ubb);
            // A null target is ignored and the block simply finishes.
            if(go == null)
            {
                return false;
            }

            SuperScrollView.LoopListView2 res = go.GetComponent<SuperScrollView.LoopListView2>();

            if(res != null)
            {
                GameObject.Destroy(res);
            }

            return false;
        }
    }
}
