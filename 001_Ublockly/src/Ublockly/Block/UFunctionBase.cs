/*
 * Runs a function body as a sequence of commands that may span frames. Each call starts or resumes
 * the enumerator; a command returning true pauses the body, the call returns true, and that same
 * command runs again first on the next call. The block returns false when the body is empty or has
 * run to its end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ublockly.Block
{
    [BlockAttribute(BlockAttribute.CrossFrameType.Yes, InputInline = false, Category = null, PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.CLIENT)]
    [Serializable]
    public class UFunctionBase : Command
    {
        [SerializeField]
        [BlockField("BODY", 1)]
        public List<Command> commands;

        [NonSerialized]
        private Util.EnumeratorHolder<Command> eh;

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            try
            {
                if (eh == null)
                {
                    if(commands == null || commands.Count == 0)
                    {
                        return false;
                    }

                    eh = new Util.EnumeratorHolder<Command>(commands.GetEnumerator());
                }
                else
                {
                    Command cmd = eh.enumerator.Current;
                    if (cmd.Run(ubb))
                    {
                        return true;
                    }
                }

                while (eh.enumerator.MoveNext())
                {
                    Command command = eh.enumerator.Current;
                    if (command.Run(ubb))
                    {
                        return true;
                    }
                }

                eh = null;
                return false;
            }
            catch (Exception)
            {
                // Clearing the enumerator on an exception makes the next run start the body from
                // its first command.
                eh = null;
                throw;
            }
        }
    }
}
