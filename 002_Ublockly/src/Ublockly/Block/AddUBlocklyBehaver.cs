/*
 * Attaches a new DynamicUBlockBehaviour to the object running this block and gives it the Logic
 * produced by the Logic input slot. An empty slot or a null evaluated Logic raises a warning
 * exception before anything is added.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.CrossFrame, Category = "GameObject", env = (BlockAttribute.ExecuteEnvironment.Server_Only), BlockOrder = 90)]
public class AddUBlocklyBehaver : Command
{
    [SerializeField]
    [BlockField("Logic", 1)]
    public InputValue<Logic> Logic;
    public AddUBlocklyBehaver() : base() { }

    public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
    {

        if (this.Logic == null)
        {
            throw new UBlockExecuteWarningException(ubb, this, "Logic未赋值");
        }
        Logic logic = this.Logic.Run(ubb);
        if (logic == null)
        {
            throw new UBlockExecuteWarningException(ubb, this, "Logic为空");
        }
        // The component goes on o, the executing object, not on a chosen target, and each run adds
        // one more.
        DynamicUBlockBehaviour D = o.AddComponent<DynamicUBlockBehaviour>();
        D.SetLogic(logic);
        D.Enable();
        return false;
    }
}
}
