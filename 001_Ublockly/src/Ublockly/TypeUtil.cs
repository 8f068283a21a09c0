/*
 * Reflection helpers that do three things: walk a type's base chain to an ancestor that matches a
 * class while ignoring generic arguments, resolve a type from its full name across the loaded
 * assemblies, and list every type assignable to a given type. FindTypeByFullname calls itself to
 * split a one-argument generic name into its definition and its argument. Assemblies that throw
 * while being searched are logged and skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ublockly
{
    public class TypeUtil
    {
        public static Type GetParentTypeByType(Type type, Type parentClass)
        {
            // The check starts with the type itself, so a type that already matches is returned
            // unchanged. Stepping past object's null BaseType returns null.
            while (!SameClassIgnoreGeneric(type, parentClass))
            {
                type = type.BaseType;
                if (type == null)
                {
                    return null;
                }
            }

            return type;
        }
        public static Type GetParentType(object o, Type parentClass)
        {
            var type = o.GetType();
            return GetParentTypeByType(type, parentClass);
        }

        public static bool SameClassIgnoreGeneric(Type type, Type parentClass)
        {
            // Closed generics are reduced to their definitions, so List<int> matches both List<>
            // and List<string>.
            if (type.IsGenericType && !type.IsGenericTypeDefinition)
            {
                type = type.GetGenericTypeDefinition();
            }
            if (parentClass.IsGenericType && !parentClass.IsGenericTypeDefinition)
            {
                parentClass = parentClass.GetGenericTypeDefinition();
            }
            return type == parentClass;
        }
        /// <summary>
        /// 通过全名称查找类型
        /// 如果搜到多个类似typeFullname的类型时只有第一个搜到的
        /// </summary>
        /// <param name="typeFullname"></param>
        /// <returns></returns>
        public static Type FindTypeByFullname(string typeFullname, bool RuntimeOnly = true)
        {
            //泛型处理
            var tickIndex = typeFullname.IndexOf("`");
            // Only one arity digit and one type argument are parsed. For example, "Foo`1[Bar]" has
            // the tick at 3, so typeOf is "Foo`1" (5 characters), and the argument starts at 6
            // with length 10-3-4=3, giving "Bar" without its brackets.
            if (tickIndex > -1 && typeFullname.IndexOf("[") > -1)
            {
                var typeOf = typeFullname.Substring(0, tickIndex + 2);
                var type = FindTypeByFullname(typeOf, RuntimeOnly);

                var typeArgFullname = typeFullname.Substring(tickIndex + 3, typeFullname.Length - tickIndex - 4);
                var typeArg = FindTypeByFullname(typeArgFullname, RuntimeOnly);

                return type.MakeGenericType(new[] { typeArg });
            }
            else if (typeFullname.StartsWith("CustomDataType"))
            {
                // Any name with this prefix resolves to CustomData without an assembly search.
                return typeof(CustomData);
            }


            var asseblys = AppDomain.CurrentDomain.GetAssemblies();
            foreach (var item in asseblys)
            {
                try
                {
                    //RuntimeOnly这个功能的作用是决定要不要查找Editor程序集
                    if (RuntimeOnly && item.FullName.IndexOf("Editor") > -1)
                    {
                        continue;
                    }

                    //尝试直接获取Type
                    var t = item.GetType(typeFullname);
                    if (t != null)
                    {
                        return t;
                    }

                    //通过遍历的方法获取Type
                    var tArr = item.GetTypes();
                    foreach (var t2 in tArr)
                    {
                        if (t2.FullName == typeFullname)
                        {
                            return t2;
                        }
                    }
                }
                catch (Exception e)
                {
                    // GetType or GetTypes can throw for some assemblies. Logging the exception
                    // instead of rethrowing lets the search continue with the next assembly.
                    Debug.LogWarning(e);
                }
            }

            // Reached only when no searched assembly yields the name.
            return null;
        }

        public static Type[] SubtypesOf(Type superType)
        {
            // Matches are gathered in assembly enumeration order and copied to an array at the
            // end.
            var list = new LinkedList<Type>();
            var asseblys = AppDomain.CurrentDomain.GetAssemblies();
            foreach (var item in asseblys)
            {
                try
                {
                    var tArr = item.GetTypes();
                    foreach (var t in tArr)
                    {
                        if (superType == t)
                        {
                            continue;
                        }
                        // Only assignability is checked, so abstract types, and derived interfaces
                        // when superType is an interface, are included too.
                        if (superType.IsAssignableFrom(t))
                        {
                            list.AddLast(t);
                        }
                    }
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.Log(e);
                    UnityEngine.Debug.Log("Assembly:" + item.FullName);
                }
            }
            return list.ToArray<Type>();
        }
    }
}
