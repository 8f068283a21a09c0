/*
 * Repeat block that runs its STATEMENT commands To times, with i counting from 0 by 1. It can
 * pause across frames: when a child returns true, it returns true and keeps the enumerator in eh,
 * and the next call first reruns that child before moving on. To is read only when no pass is in
 * progress.
 */
using UnityEngine;
using Ublockly;
using System;
using System.Collections.Generic;
using Ublockly.Xml;
using Ublockly.UGUI;
using static Ublockly.Util;
using DORRITOR.Runtime;

namespace DORRITOR
{
    [Serializable]
    [Block(BlockOrder = 4, Category = "Cal", env = BlockAttribute.ExecuteEnvironment.CLIENT, CrossFrame = BlockAttribute.CrossFrameType.OPTIONS)]
    public class While : Command
    {
        [NonSerialized]
        public InputValue<float> From;

     
        [SerializeField]
        [BlockField("TO")]
        public InputValue<float> To;

    
        [NonSerialized]
        public InputValue<float> Step;
 
        [SerializeField]
        [BlockField("STATEMENT", BlockFieldAttribute.FieldType.STATEMENT)]
        public List<Command> Commands;
     
        [NonSerialized]
        private bool inloop = false;
    
        [NonSerialized]
        private int from = 0;
 
        [NonSerialized]
        private int to = 0;
 
        [NonSerialized]
        private int step = 0;
    
        [NonSerialized]
        public int i = 0;
 
        [NonSerialized]
        private EnumeratorHolder<Command> eh;

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (!this.inloop)
            {
 
                this.from = 0;

                // To is truncated to int: 2.7 gives 2 passes, and a null To gives 0, so the block
                // ends at once.
                this.to = (int)(this.To == null ? 0 : this.To.Run(ubb));
 
                this.step = 1;
 
                this.i = from; 
            }
            try
            {
                LevelManager levelManager = ubb.GetStatus<LevelManager>("LevelManager");

                if (!levelManager.Started)
                {
                    // The current child gets one more run so it can see the stopped level and
                    // reset itself; if no pass is in progress eh is null, the access throws, and
                    // the catch below resets the same fields.
                    Command command = eh.enumerator.Current;
                    command.Run(ubb);
                    this.eh = null;
                    this.inloop = false;
                    this.i = 0;//当循环终止时reset
                    return false;
                }
                while (true)
                {
                    if (this.eh == null)
                    {
                        // Example with To = 2 and commands A, B: passes i = 0 and i = 1 each run A
                        // then B, and at i = 2 the block returns false.
                        if (this.i >= this.to)
                        {
                            this.inloop = false;
                            return false;
                        }
                        this.inloop = true;
                        this.eh = new EnumeratorHolder<Command>(Commands.GetEnumerator());
                    }
                    else
                    {
                        // Resuming: Current is the child that returned true on the last call, so
                        // it runs again before the enumerator advances.
                        var command = this.eh.enumerator.Current;
                        // 如果时间没到就循环
                        if (command.Run(ubb))
                        {
                            return true;
                        }
                    }
                    while (this.eh.enumerator.MoveNext())
                    {
                        Command cur = this.eh.enumerator.Current;
                        if (cur.Run(ubb))
                        {
                            return true;
                        }
                    }
                    this.eh = null;
                    this.i += this.step;
                }
            }
            catch (Exception)
            {
                // Any exception ends the loop and clears inloop, so the next run re-reads To and
                // starts from pass 0.
                this.eh = null;
                this.inloop = false;
                return false;
            }
        }
    }
}
