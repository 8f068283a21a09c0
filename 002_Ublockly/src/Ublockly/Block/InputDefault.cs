/*
 * Generic block that returns a new default instance of T through Activator.CreateInstance, for
 * example 0 for float or a fresh object for a class with a parameterless constructor.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.runtimeframe,
        Category = "Operations", BlockOrder = 1, PreviousConnection = null, nextStatement = null)]
    public class InputDefault<T> : InputValue<T>
    {
        public InputDefault()
        {
        }

        public override T RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            return System.Activator.CreateInstance<T>();
        }
    }
}
