/*
 * Wraps an inner exception with a message and adds no members of its own.
 */
using System;

namespace UblocklyEditor
{
    public class BlockBuildException : Exception
    {
        public BlockBuildException(string msg, Exception e):base(msg, e)
        {

        }
    }
}
