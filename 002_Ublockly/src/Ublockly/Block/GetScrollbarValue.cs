/*
 * Value block that returns the current value of the Scrollbar on the game object from its
 * "gameobject" input. It performs the same two checks as the size reader: an empty slot first,
 * then a null object, each raising an error exception.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(Ublockly.BlockAttribute.CrossFrameType.Cross, Category = "UI/Scrollbar", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Main, ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"" + Ublockly.ToolboxItems.GameObject.GameObject + "\"></shadow></value>")]
    public class GetScrollbarValue : InputValue<float>
    {
        [SerializeField, BlockField("gameobject", 1)]
        public InputValue<GameObject> gameObject;
      
        public override float RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (gameObject == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");

            }
            GameObject go = gameObject.Run(ubb);
            if (go == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到要修改的游戏对象");
            }
            // The value is passed back exactly as the component holds it, with no clamping or
            // conversion.
            return go.GetComponent<Scrollbar>().value;
        }
  
    }
}
