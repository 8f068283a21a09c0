/*
 * Value block that resolves a GameObject from a Unity object. It uses the OBJECT input, or the
 * block's own owner object o when no input is wired. A GameObject is returned as is, and a
 * Component yields the object it is attached to. Any other type is searched by reflection for an
 * instance field named gameObject of type GameObject, whose value is returned; a missing field or
 * a wrong field type throws.
 */
using System;
using System.Reflection;
using UnityEngine;
using Ublockly;

namespace Ublockly.Block
{
    [Serializable, Block(crossFrameType: BlockAttribute.CrossFrameType.MultiFrame,
        Category = "GameObject", env = BlockAttribute.ExecuteEnvironment.Action, PreviousConnection = null, nextStatement = null,
        BlockOrder = 260
    )]
    //MultiFrame 表示该块允许跨帧执行，即执行过程完成前停止块和动画，并且可以在之后恢复
    public class GetOwnerGameObject : InputValue<GameObject>
    {

        [SerializeField, BlockField(order: 1, name: "OBJECT")]
        public InputValue<UnityEngine.Object> prefab;

        public override GameObject RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            UnityEngine.Object go = prefab == null ? o : prefab.Run(ubb);
            // go is typed UnityEngine.Object, so == uses Unity's overloaded operator, which also
            // treats destroyed objects as null. A warning is logged and null returned instead of
            // throwing.
            if (go == null || go == default)
            {
                Debug.LogWarning("Can't get GameObject.");
                return null;
            }

            if (typeof(GameObject).IsInstanceOfType(go))
            {
                return (GameObject)(object)go;
            }
            if (typeof(Component).IsInstanceOfType(go))
            {
                return ((Component)(object)go).gameObject;
            }
            
            var goType = go.GetType();
            // GetField on the runtime type finds public inherited fields and any field declared on
            // that type, but not private fields of base classes.
            var fieldInfo = goType.GetField("gameObject", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (fieldInfo == null)
            {
                throw new Exception("Type " + goType.FullName + " does not have a filed named gameObject" );
            }

            if (fieldInfo.FieldType != typeof(GameObject))
            {
                throw new Exception(goType.FullName + ".gameObject is not GameObject");
            }

            var gameobject = (GameObject)fieldInfo.GetValue(go);
            return gameobject;
        }
    }
}
