/*
 * Pauses the block sequence for TIME seconds by running a coroutine on the behaviour and returning
 * true, meaning not done, on each call until the coroutine marks the wait finished. A LevelManager
 * status read on every call cancels the wait when the level is not started.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace Ublockly.Block
{
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.Pc, env = BlockAttribute.ExecuteEnvironment.Both,
        BlockOrder = 0, Category = "Cal"
        , ShowdowBlocksXML = @"<value name=""TIME""><shadow  type = ""Ublockly.Block.InputNumber""><field name = ""VALUE"">1</field></shadow></value>"
        )]
    public class WaitForSecondsControl : Command
    {
        [SerializeField]
        [BlockField("TIME", 1)]
        ///<summary>时间</summary>
        public InputValue<float> seconds;

        [NonSerialized]
        //0-> start
        //1-> running
        //2-> finish
        private int running = 0;

        IEnumerator _WaitForSeconds(UBlockBehaviour ubb)
        {
            running = 1;
            float second = seconds == null ? 0 : seconds.Run(ubb);
            yield return new WaitForSeconds(second);
            running = 2;
        }



        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            DORRITOR.Runtime.LevelManager lmgr = ubb.GetStatus<DORRITOR.Runtime.LevelManager>("LevelManager");
            // When the level is not started, every coroutine on the behaviour is stopped, not just
            // this wait, and the state returns to idle.
            if (lmgr.Started == false)
            {
                running = 0;
                ubb.StopAllCoroutines();
                return false;
            }
            if (running == 1)
            {
                return true;
            }
            if (running == 2)
            {
                // The finished state is reported once as false and then reset, so the block can
                // wait again on a later run.
                running = 0;
                return false;
            }
            running = 1;
            // StartCoroutine runs the coroutine up to its first yield immediately, so TIME is
            // evaluated here; with TIME 1, the following calls return true for about one second.
            ubb.StartCoroutine(_WaitForSeconds(ubb));
            if (running == 1)
            {
                return true;
            }

            return false;
        }

    }
}
