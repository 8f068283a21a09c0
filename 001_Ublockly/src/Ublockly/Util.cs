/*
 * Static helpers for diagnostics and comparisons. GetBlockInfo turns a running behaviour and block
 * into multi-line text for the execution exceptions, and AppendStackInfo writes one function-stack
 * frame of it. The remaining helpers stand alone: a holder for list enumerators, byte array
 * equality, a numeric type test, and a ToString that lists the block fields of Ublockly types.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

namespace Ublockly
{
    /////////////////////Util/////////////////////////
    public class Util
    {

        public static string GetBlockInfo(UBlockBehaviour ubb, UBlock block)
        {
            StringBuilder builder = new StringBuilder();
            // A null behaviour or a null block each writes a placeholder line instead of failing.
            if (ubb != null)
            {
                builder.Append("GameObject:");
                builder.Append(ubb.gameObject.name);
                builder.Append("UblockBehaviour:");
                builder.Append(ubb.GetInstanceID());
                builder.Append("\n");



                builder.Append("Logic:");
                builder.Append(ubb.logic.name);
                builder.Append("\n");


                builder.Append("Logic Name:");
                builder.Append(ubb.logic.logicName);
                builder.Append("\n");


                builder.Append("State:");
                builder.Append(ubb.currentState.name);
                builder.Append("\n");

                {
                    // Each frame gets one more '=' than the last before its '>', so frames print
                    // as >, =>, ==> in the order ubb.functionStack enumerates them.
                    int i = 0;
                    foreach (UFunctionStack item in ubb.functionStack)
                    {
                        for (int j = 0; j < i; ++j)
                        {
                            builder.Append("=");
                        }
                        builder.Append(">");
                        AppendStackInfo(builder, item);
                        builder.Append("\n");
                        ++i;
                    }


                }
            }
            else
            {
                builder.Append("Unknown GameObject;\n");
            }

            if (block != null)
            {
                builder.Append("Block ID:");
                builder.Append(block.id);
                builder.Append("\n");

                builder.Append("Block Type:");
                builder.Append(block.GetType().FullName);
                builder.Append("\n");
            }
            else
            {
                builder.Append("Unknown Block\n");
            }

            return builder.ToString();

        }

        static void AppendStackInfo(StringBuilder builder, UFunctionStack stack)
        {
            // The library part is written only for functions bound to a library.
            if (stack.functon.BindLibrary != null)
            {
                builder.Append("Library: ");
                builder.Append(stack.functon.BindLibrary.name);
                builder.Append("/");

            }
            builder.Append("Function: ");
            builder.Append(stack.functon.Name);
            builder.Append(",From BlockId: ");
            builder.Append(stack.block.id);

        }

        /// <summary>
        /// Private, so Util is used only through its static members.
        /// </summary>
        private Util()
        {
           
        }




        /// <summary>
        /// List&lt;T&gt;.Enumerator is a struct, so copies of it advance independently. Keeping it
        /// in this class's field lets everyone holding the same holder call MoveNext on one shared
        /// position.
        /// </summary>
        public class EnumeratorHolder<T>
        {

            public List<T>.Enumerator enumerator;
            public EnumeratorHolder(List<T>.Enumerator enumerator)
            {

                this.enumerator = enumerator;
            }
        }

        ////////////ByteArrayCompare/////////////////////
        public static bool ByteArrayCompare(byte[] a1, byte[] a2)
        {
            // Arrays of different lengths are unequal without a scan. A null argument throws
            // NullReferenceException at Length.
            if (a1.Length == a2.Length)
            {
                for (int i = 0; i < a1.Length; i++)
                    if (a1[i] != a2[i]) return false;
                return true;
            }
            return false;
        }

        public static bool IsNumericType(System.Type t)
        {
            // Type.GetTypeCode returns an enum's underlying code, so enums count as numeric. Char,
            // Boolean and nullable types do not.
            System.TypeCode tc = System.Type.GetTypeCode(t);
            switch (tc)
            {
                case TypeCode.Byte:
                case TypeCode.Decimal:
                case TypeCode.Double:
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                case TypeCode.SByte:
                case TypeCode.Single:
                case TypeCode.UInt16:
                case TypeCode.UInt32:
                case TypeCode.UInt64:
                    return true;
            }
            return false;

        }

        public static string ToString(object o)
        {
            if (o == null)
            {
                return "null";
            }
            else
            {
                Type type = o.GetType();
                // Types outside namespaces beginning with Ublockly use their own ToString.
                if (type.Namespace == null || !type.Namespace.StartsWith("Ublockly"))
                {
                    return o.ToString();
                }
                else
                {
                    System.Reflection.MethodInfo toString = type.GetMethod("ToString", new System.Type[] { });
                    // A Ublockly type that overrides ToString uses that override. Only types
                    // without one get the reflected field listing.
                    if (toString.DeclaringType != typeof(object))
                    {
                        return o.ToString();
                    }
                    else
                    {
                        StringBuilder str = new StringBuilder(type.FullName).Append(" /");
                        System.Reflection.FieldInfo[] fields = type.GetFields();
                        foreach (System.Reflection.FieldInfo fieldInfo in fields)
                        {
                            // Among public fields, only those carrying BlockFieldAttribute are
                            // printed, one Field: line per matching attribute, for example
                            // Field:System.Single speed=2.
                            object[] fieldAttr = fieldInfo.GetCustomAttributes(typeof(BlockFieldAttribute), true);
                            if (fieldAttr == null || fieldAttr.Length == 0)
                                continue;

                            foreach (object attribute in fieldAttr)
                            {
                                object fieldValue = fieldInfo.GetValue(o);
                                str.Append("Field:").Append(fieldInfo.FieldType).Append(" ").Append(fieldInfo.Name).Append("=").Append(fieldValue == null ? "null" : fieldValue.ToString()).AppendLine();
                            }

                        }
                        return str.ToString();
                    }
                }
            }
        }
    }
}
