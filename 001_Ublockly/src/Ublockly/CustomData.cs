/*
 * Holds block-program data as SimpleJSON trees. CustomData pairs a type description (ctype,
 * usually an array of {name, type:{name}} field entries) with a JSON object of field values, and
 * reads or creates typed values one field at a time. A field whose type name starts with
 * CustomDataType.CUSTOM_DATA_TYPE_PREFIX is resolved through CustomDataType to that type's own
 * field list, so a nested struct becomes a new CustomData that shares the parent's JSON nodes.
 * CustomDataList and CustomDataMap wrap a JSON array or object, and their Init picks typed getter
 * and setter delegates from the type named in ctype. Random is a seeded generator that builds
 * doubles directly from combined shift-register bits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace Ublockly
{
    /// <summary>
    /// Because this class sits in namespace Ublockly, an unqualified Random inside that namespace
    /// means this type, not System.Random. Output depends only on the seed, so two instances built
    /// with the same seed give the same sequence.
    /// </summary>
    public class Random
    {
        /// <summary>
        /// Four 64-bit shift-register states, one per component. Step advances every one of them on
        /// each call.
        /// </summary>
        ulong[] gen;

        /// <summary>
        /// Seeds with 0.0, so every instance made this way yields the same numbers.
        /// </summary>
        public Random() : this(0.0)
        {
        }

        public Random(double d)
        {
            Init(d);
        }

        /// <summary>
        /// Places a ulong and a double on the same bytes, so writing one field and reading the
        /// other reinterprets the bit pattern without any numeric conversion.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 64)]
        struct U64double
        {
            [FieldOffset(0)]
            public ulong u64;
            
            [FieldOffset(0)]
            public double d;
        }

        /// <summary>
        /// Advances component i. By C# precedence, b = ((z &lt;&lt; q) ^ z) &gt;&gt; (k - s); z
        /// then keeps only its top k bits, shifts them left by s and is XORed with b. The new state
        /// is saved back to gen[i] and XORed into the running result r.
        /// </summary>
        void TW223_GEN(int i, int k, int q, int s, ref ulong z, ref ulong r)
        {
            z = gen[i];
            z = ((z << q) ^ z) >> (k - s) ^ ((z & (ulong.MaxValue << (64 - k))) << s);
            r = r ^ z;
            gen[i] = z;
        }

        /// <summary>
        /// Joins two 32-bit halves into one ulong. For example, hi 0x3FF00000 with lo 0 gives the
        /// IEEE 754 bit pattern of the double 1.0.
        /// </summary>
        ulong U64x(uint hi, uint lo)
        {
            return (((ulong)hi) << 32) + lo;
        }

        /// <summary>
        /// XORs the four components into r, keeps r's low 52 bits as a double mantissa and ORs in
        /// the exponent bits of 1.0, so t read as a double lies in [1, 2). Subtracting one from the
        /// integer pattern then lowers that double by one unit in the last place. For example, when
        /// all low 52 bits are ones, t is just below 2.0.
        /// </summary>
        ulong Step()
        {
            ulong z = 0;
            ulong r = 0;
            
            TW223_GEN(0, 63, 31, 18, ref z, ref r);
            TW223_GEN(1, 58, 19, 28, ref z, ref r);
            TW223_GEN(2, 55, 24, 7, ref z, ref r);
            TW223_GEN(3, 47, 21, 8, ref z, ref r);

            ulong t = (r & U64x(0x000FFFFF, 0xFFFFFFFF)) | U64x(0x3FF00000, 0);

            return t - 1;
        }

        /// <summary>
        /// Builds the four states from a seed chain d = d * PI + E, so seed 0 gives E first, then E
        /// * PI + E, and so on. Each pass uses the low eight bits of the packed constant as the
        /// shift count for the minimum M, then shifts the constant right by eight for the next
        /// state.
        /// </summary>
        void Init(double d)
        {
            int bits = 285804033;

            gen = new ulong[4];

            for(int i = 0; i < 4; i++)
            {
                // Both struct fields are assigned before use, as C# requires for a struct local;
                // u64 is cleared first and then overwritten through d.
                U64double v;

                uint m = 1;
                uint M =  m << (bits & 0xFF);
                bits >>= 8;

                v.u64 = 0;
                v.d = d = d * Math.PI + Math.E; // initialize s1, s2, s3, and s4 subject to s1 >= 2^M, s2 >= 2^M, s3 >= 2^M, s4 >= 2^M.
               
                if(v.u64 < M)
                    v.u64 += M;

                gen[i] = v.u64;

            }

            // The ten discarded outputs mix the seed-derived states before the first value reaches
            // a caller.
            for(int i = 0; i < 10; i++) // slow spin
            {
                Step();
            }
        }

        /// <summary>
        /// The result is min plus an offset below max - min. For example, (5, 10) with NextDouble
        /// 0.73 gives 5 + (int)3.65 = 8.
        /// </summary>
        public int Next(int min, int max)
        {
            return min + Next(max - min);
        }

        /// <summary>
        /// Scales NextDouble by max and truncates toward zero. For example, 0.73 * 10 gives 7, and
        /// a max of 0 gives 0.
        /// </summary>
        public int Next(int max)
        {
            return (int)(NextDouble() * max);
        }

        public int Next()
        {
            return (int)(NextDouble() * int.MaxValue);
        }

        /// <summary>
        /// Step's bits are read back as a double of about [1, 2), and subtracting 1.0 moves it to
        /// about [0, 1). The field d is assigned first only so that the struct counts as fully
        /// assigned.
        /// </summary>
        public double NextDouble()
        {
            U64double v;
            v.d = 0;
            v.u64 = Step();

            return v.d - 1;
        }

    }

    /// <summary>
    /// Gives a typed view over one JSON value: ctype lists the fields and their types, and value
    /// holds their data. Objects returned by GetField share JSON nodes with their parent, so writes
    /// through them change the parent's data.
    /// </summary>
    [System.Serializable]
    [DataType]
    public class CustomData
    {

        /// <summary>
        /// Short SN of the custom type this data belongs to. CustomDataList and CustomDataMap
        /// compare it before they store a struct.
        /// </summary>
        string TypeSN;
        public string typeSN { set { TypeSN = value; } get { return TypeSN; } }

        /// <summary>
        /// Stays null after the parameterless constructor until it is assigned. Init, GetFieldType
        /// and ToString all need it set.
        /// </summary>
        JSONNode Ctype;
        public JSONNode ctype
        {
            set
            {
                // Rejects null, so once ctype is set it cannot be cleared through the property.
                if (value == null)
                {
                    throw new System.NullReferenceException("ctype - setter");
                }
                Ctype = value;
            }
            get
            {
                return Ctype;
            }
        }

        /// <summary>
        /// Starts as an empty JSON object, so fields can be added before any value is assigned.
        /// </summary>
        JSONNode Value = new JSONObject();
        public JSONNode value
        {
            set
            {
                if (value == null)
                {
                    throw new System.NullReferenceException("value - setter");
                }
                Value = value;
            }
            get
            {
                return Value;
            }
        }

        public override string ToString()
        {
            return Value.ToString() + " Type:" + Ctype.ToString();
        }

        public CustomData()
        {
        }

        /// <summary>
        /// Both nodes are stored by reference, so later edits change the caller's JSON tree.
        /// </summary>
        public CustomData(JSONNode _ctype, JSONNode _value)
        {
            if (_ctype == null)
            {
                throw new ArgumentNullException("_ctype");
            }
            if (_value == null)
            {
                throw new ArgumentNullException("_value");
            }
            this.Ctype = _ctype;
            this.Value = _value;
        }

        /// <summary>
        /// Works like the two-argument form and also sets typeSN. SN may be null; GetField passes
        /// null for fields that are not structs.
        /// </summary>
        public CustomData(JSONNode _ctype, JSONNode _value, string SN)
        {
            if (_ctype == null)
            {
                throw new ArgumentNullException("_ctype");
            }
            if (_value == null)
            {
                throw new ArgumentNullException("_value");
            }
            this.Ctype = _ctype;
            this.Value = _value;
            typeSN = SN;
        }

        /// <summary>
        /// 设置这个自定义变量的类型中声明的属性的默认值。
        /// </summary>
        public void Init()
        {
            // Walks each {name, type:{name}} entry of ctype and overwrites that key with the
            // default for the type name. For example, a System.Single field named hp becomes 0.
            // Keys that ctype does not list are left untouched, and ctype must be assigned before
            // this runs.
            foreach (JSONObject field in ctype.AsArray)
            {

                string key = field["name"].Value;
                string str_type = field["type"]["name"].Value;

                value[key] = MakeDefaultValue(str_type);
            } 
        }        
        
        /// <summary>
        /// 返回某个属性的自定义数据。
        /// </summary>
        public CustomData GetField(string name)
        {
            // Builds the child CustomData for one field. For a struct type such as
            // CustomDataType:L1/T1, the child's ctype is that type's field list and its typeSN is
            // the type's SN. For any other type, ctype is the type node itself.
            JSONNode newctype = null;
            JSONNode newvalue = null;
            string SN = null;

            JSONNode fieldType = GetFieldType(name);
            if(fieldType != null)
            {
                JSONNode newtype = fieldType;
                if (newtype["name"].Value.StartsWith(CustomDataType.CUSTOM_DATA_TYPE_PREFIX))
                {
                    CustomDataType cdt = CustomDataType.GetCustomDataTypeByLongSN(newtype["name"].Value);
                    newctype = cdt.Json;
                    SN = cdt.GetSN();
                    if (newctype == null)
                        throw new System.NullReferenceException("newctype.json");
                }
                else
                {
                    newctype = newtype;
                }
                // An absent key compares equal to null in SimpleJSON. In that case a default is
                // created and stored in this object first, so the child and the parent end up
                // holding the same node.
                newvalue = value[name];
                if (newvalue == null)
                {
                    newvalue = GetJSONValue(name, newctype);
                    Value[name] = newvalue;
                }
            }
            else
            {
                newctype = new JSONObject();
                newvalue = new JSONObject();
            }
            CustomData newcd = new CustomData(newctype, newvalue, SN);
            return newcd;
        }

        /// <summary>
        /// Searches the field list linearly and returns the type node of the first entry whose name
        /// matches. It throws when nothing matches, and also when ctype is not an array.
        /// </summary>
        public JSONNode GetFieldType(string name)
        {
            if (Ctype == null)
            {
                throw new System.NullReferenceException("ctype");
            }
            if (Ctype.IsArray)
            {
                foreach (JSONNode field in Ctype.AsArray)
                {
                    if (field == null)
                    {
                        throw new System.NullReferenceException("field");
                    }
                    if (field["name"] == name)
                    {
                        return field["type"];
                    }
                }
            }
            throw new System.Exception("没有指定属性：" + name + " 类型:" + Ctype.ToString());
        }

        /// <summary>
        /// 获取某个属性值。用path访问父对象的属性。如count，是当前对象的count才，a.count是对象a的count属性。
        /// </summary>
        public object GetValue(string[] fieldPath)
        {
            // Recurses one level per path segment. For ['a', 'count'], it checks that field a has
            // a struct type, takes a's child through GetField and asks that child for ['count']. A
            // single segment is read directly, and an empty array throws IndexOutOfRangeException
            // at fieldPath[0].
            if (fieldPath.Length > 1)
            {
                //field is custom Data
                JSONNode fieldtype = GetFieldType(fieldPath[0]);
                if (fieldtype == null)
                {
                    throw new System.Exception("找不到属性" + fieldPath[0]);
                }
                string typename = fieldtype["name"].Value;
                if (typename.StartsWith(CustomDataType.CUSTOM_DATA_TYPE_PREFIX)==false)
                {
                    throw new System.Exception(fieldPath[0] + "不是自定义类型，无法获取属性" + fieldPath[1]);
                }
                // Copies every segment after the first, so ['a', 'b', 'c'] becomes ['b', 'c'].
                string[] npath = new string[fieldPath.Length - 1];
                for (int i = 1; i < fieldPath.Length; i++)
                {
                    npath[i-1] = fieldPath[i];
                }

                CustomData cd = GetField(fieldPath[0]);
                return cd.GetValue(npath);

            }
            else
            {
                //name is value's field
                return GetValue(fieldPath[0]);
            }

        }

        /// <summary>
        /// Returns the stored node for name. When the key is absent, it builds a default from
        /// _ctype, stores it and returns it.
        /// </summary>
        JSONNode GetJSONValue(string name, JSONNode _ctype)
        {
            JSONNode jsonValue = value[name];
            if(jsonValue == null)
            {
                jsonValue = MakeDefaultValue(_ctype);
                value[name] = jsonValue;
            }

            return jsonValue;
        }

        public static JSONNode MakeDefaultValue(JSONNode _ctype)
        {
            if (_ctype == null)
            {
                throw new System.NullReferenceException("_ctype:Null");
            }
            // An array type node is an inline field list, so its default is an empty object. An
            // object node must carry a name, and that name then chooses the default through the
            // string overload.
            if (_ctype.IsArray)
            {
                return new JSONObject();
            }
            if (_ctype.IsObject && _ctype["name"] == null)
            {
                throw new System.NullReferenceException("_ctype:" + (_ctype == null ? "Null" : _ctype.ToString()));
            }
            string str_type = _ctype["name"].Value;
            return MakeDefaultValue(str_type);
        }

        /// <summary>
        /// Maps a type name to a fresh default node: an empty string, 0, false, the current ticks
        /// as text, an empty object for maps and structs, or an empty array for lists. Any other
        /// name throws, so a new type needs a case both here and in GetValue.
        /// </summary>
        public static JSONNode MakeDefaultValue(string str_type)
        {
            switch (str_type)
            {
                case "System.String":
                    return new JSONString("");
                case "System.Single":
                    return new JSONNumber(0);
                case "System.Boolean":
                    return new JSONBool(false);
                case "System.DateTime":
                    // The default is the creation moment, stored as tick text like the list and
                    // map setters store dates, so two calls give different values.
                    return new JSONString(DateTime.Now.Ticks.ToString());
                case "Ublockly.CustomDataMap":
                    return new JSONObject();
                case "Ublockly.CustomDataList":
                    return new JSONArray();
                default:
                    if ((str_type.StartsWith(CustomDataType.CUSTOM_DATA_TYPE_PREFIX) == true))
                    {
                        return new JSONObject();
                    }
                    break;
            }
            throw new Exception("未知类型 " + str_type);
        }

        /// <summary>
        /// 读取变量值。可用于Ublockly的内置数据类型。fieldName不能为空。
        /// 当为自定义类型时，返回这个字段的CustomData。
        /// </summary>
        public object GetValue(string fieldName)
        {
            // Converts the stored node according to the field's declared type name. Map, list and
            // struct results wrap the node from GetField, so changes made through them are written
            // into this object's JSON.
            JSONNode fieldType = GetFieldType(fieldName);
            string typeName = fieldType["name"].Value;
            switch (typeName)
            {
                case "System.String":
                    return NonNullStringValue(Value[fieldName].Value);
                case "System.Single":
                    return Value[fieldName].AsFloat;
                case "System.Boolean":
                    return Value[fieldName].AsBool;
                case "System.DateTime":
                    string str = Value[fieldName].Value;
                    // A blank or missing date reads as 1970-01-01 00:00:00 instead of failing. Any
                    // other text must be a whole tick count for Convert.ToInt64.
                    if(string.IsNullOrWhiteSpace(str))
                    {
                        return new DateTime(1970, 1,1,0,0,0);
                    }
                    return new DateTime(Convert.ToInt64(str));
                case "Ublockly.CustomDataMap":
                    return new CustomDataMap(GetField(fieldName));
                case "Ublockly.CustomDataList":
                    return new CustomDataList(GetField(fieldName));
                default: // custom Type
                {
                    if (typeName.StartsWith(CustomDataType.CUSTOM_DATA_TYPE_PREFIX))
                    {
                        CustomData cd = GetField(fieldName);
                        return cd;
                    }
                    break;
                }
            }
            throw new Exception("未知类型 " + typeName);
        }

        /// <summary>
        /// Turns null or empty into an empty string, so callers always receive a string.
        /// </summary>
        string NonNullStringValue(string value)
        {
            return string.IsNullOrEmpty(value) ? "" : value;
        }

        /// <summary>
        /// 创建一个完整的类型名称，由声明这个类型的库的SN和自定义类型的SN构成。
        /// </summary>
        public static string ToLongSN(string libSN, string customTypeSN)
        {
            // Joins the two SNs with '/', so ('L1', 'T1') gives L1/T1. GetCustomDataTypeByLongSN
            // splits on the same character and also accepts the type prefix in front.
            return libSN + "/" + customTypeSN;
        }
    }

    /// <summary>
    /// A list view over a JSON array whose ctype names the element type under elementType. Init
    /// chooses the getter, setter and insert delegates once, and they take an index and an untyped
    /// value. Callers must therefore pass the exact CLR type the element type expects: bool, float,
    /// string, a value Convert.ToDateTime accepts, or CustomData.
    /// </summary>
    [DataType]
    public class CustomDataList : ICustomDataContainer
    {
        public JSONNode ctype;
        public JSONNode value;

        public Getter getter;
        public Setter setter;
        public Insert insert;

        public CustomDataList()
        { }

        /// <summary>
        /// Shares customData's nodes instead of copying them, so list edits change the owning data.
        /// Init throws for any element type it has no delegates for.
        /// </summary>
        public CustomDataList(CustomData customData)
        {
            ctype = customData.ctype;
            value = customData.value;
            Init();
        }

        private void Init()
        {
            string valueTypeName = ctype["elementType"].Value;
            switch (valueTypeName)
            {
                case ("Ublocky.CustomDataMap"):
                    throw new System.Exception("映射里面不能直接放映射，需要使用自定义类型包装。");
                case ("Ublocky.CustomDataList"):
                    throw new System.Exception("映射里面不能直接放列表，需要使用自定义类型包装。");
                case ("System.String"):
                    getter = GetData_String;
                    setter = SetData_String;
                    insert = InsertData_String;
                    return;
                case ("System.Single"):
                    getter = GetData_Single;
                    setter = SetData_Single;
                    insert = InsertData_Single;
                    return;
                case ("System.Boolean"):
                    getter = GetData_Boolean;
                    setter = SetData_Boolean;
                    insert = InsertData_Boolean;
                    return;
                case ("System.DateTime"):
                    getter = GetData_DateTime;
                    setter = SetData_DateTime;
                    insert = InsertData_DateTime;
                    return;
                default:
                {
                    // Struct element types are recognised only by the type prefix, in this default
                    // branch.
                    if (valueTypeName.StartsWith(CustomDataType.CUSTOM_DATA_TYPE_PREFIX))
                    {
                        getter = GetData_CustomDataType;
                        setter = SetData_CustomDataType;
                        insert = InsertData_CustomDataType;
                        return;
                    }
                    break;
                }
            }
            throw new System.Exception("未知类型:" + valueTypeName);
        }
        /// <summary>
        /// The float index is truncated, so 2.9 removes element 2.
        /// </summary>
        internal void Remove(float index)
        {
            value.Remove((int)index);
        }

        /// <summary>
        /// Wraps the element at key in a new CustomData whose value is that element's own node.
        /// typeSN is the text after the first '/', so CustomDataType:L1/T1 gives T1. Returns null
        /// when no element exists at key.
        /// </summary>
        public CustomData GetData_CustomDataType(int key)
        {
            string longSN = ctype["elementType"].Value;
            CustomDataType cdt = CustomDataType.GetCustomDataTypeByLongSN(longSN);

            JSONNode newtype = cdt.Json;
            JSONNode newvalue = value[key];
            if (newvalue == null)
            {
                return null;
            }
            //自定义结构体类型的key对应的值，是一个新建的自定义数据
            CustomData newdata = new CustomData();
            newdata.typeSN = longSN.Substring(longSN.IndexOf("/") + 1);
            newdata.ctype = newtype;
            newdata.value = newvalue;

            return newdata;

        }
        /// <summary>
        /// The struct type is compared with the element type only inside the editor; elsewhere any
        /// CustomData is stored. The stored element is cd's value node itself, shared with cd.
        /// </summary>
        void SetData_CustomDataType(int key, System.Object v)
        {
            CustomData cd = (CustomData)v;
            // 在编辑器中检查设置的类型正不正确。
            if (UnityEngine.Application.isEditor)
            {
                JSONNode ctypejson = this.ctype["elementType"];
                string valueTypeName = ctypejson.Value;
                string setTypeName = cd.typeSN;
                string cdtypeName = valueTypeName.Substring(valueTypeName.IndexOf('/') + 1);
                if (setTypeName != cdtypeName)
                {
                    throw new System.InvalidCastException(ctype.ToString() + "\n自定义数据属性类型为:" + setTypeName + "\n(" + cd.ctype.ToString() + ")\n无法设置类型:" + cdtypeName + "\n valueTypeName:" + valueTypeName);
                }
            }

            value[key] = cd.value;
        }

        /// <summary>
        /// Inserts at key with the type check on in every build. When key already holds an element,
        /// the array is rebuilt so the new value sits at key and the later elements move down one.
        /// This relies on SimpleJSON's array setter appending when the index is out of range. For
        /// example, [a, b, c] with key 1 and X gives front [a, X] and back [c]; old b and then back
        /// are appended, giving [a, X, b, c], which is written over value. When key is past the
        /// end, the value is simply appended.
        /// </summary>
        void InsertData_CustomDataType(int key, System.Object v)
        {
            JSONNode ctypejson = this.ctype["elementType"];
            string valueTypeName = ctypejson.Value;
            CustomData cd = (CustomData)v;
            string setTypeName = cd.typeSN;
            string cdtypeName = valueTypeName.Substring(valueTypeName.IndexOf('/') + 1);
            if (setTypeName == cdtypeName)
            {
                JSONNode old = value[key];
                value[key] = cd.value;
                if (old != null)
                {
                    JSONNode front = new JSONArray();
                    JSONNode back = new JSONArray();
                    for (int i = 0; i <= key; i++)
                    {
                        front[i] = value[i];
                    }
                    for (int i = key + 1; i < value.Count; i++)
                    {
                        back[i + 1] = value[i];
                    }
                    front[front.Count + 1] = old;
                    int j = front.Count;
                    for (int i = 0; i < back.Count; i++)
                    {
                        front[j] = back[i];
                        j++;
                    }
                    // 写回value
                    for (int i = 0; i < front.Count; i++)
                    {
                        value[i] = front[i];
                    }
                }
            }
            else
            {
                throw new System.InvalidCastException(ctype.ToString() + "自定义数据属性类型为" + setTypeName + "(" + cd.ctype.ToString() + ")，无法设置类型" + cdtypeName + " valueTypeName:" + valueTypeName);
            }
        }


        public object GetData_Boolean(int key)
        {
            return value[key].AsBool;
        }

        void SetData_Boolean(int key, System.Object v)
        {
            // v must be a boxed bool; any other type throws InvalidCastException at this unboxing
            // cast.
            bool f = (bool)v;
            value[key] = f;
        }

        /// <summary>
        /// Uses the same insertion scheme as InsertData_CustomDataType, reading each copied element
        /// through AsBool.
        /// </summary>
        void InsertData_Boolean(int key, System.Object v)
        {
            JSONNode old = value[key];
            bool f = (bool)v;
            value[key] = f;
            if (old != null)
            {
                JSONNode front = new JSONArray();
                JSONNode back = new JSONArray();
                for (int i = 0; i <= key; i++)
                {
                    front[i] = value[i].AsBool;
                }
                for (int i = key + 1; i < value.Count; i++)
                {
                    back[i + 1] = value[i].AsBool;
                }
                front[front.Count + 1] = old;
                int j = front.Count;
                for (int i = 0; i < back.Count; i++)
                {
                    front[j] = back[i].AsBool;
                    j++;
                }
                // 写回value
                for (int i = 0; i < front.Count; i++)
                {
                    value[i] = front[i].AsBool;
                }
            }
        }

        public object GetData_Single(int key)
        {
            return value[key].AsFloat;
        }

        void SetData_Single(int key, System.Object v)
        {
            // v must be a boxed float; a boxed double or int throws InvalidCastException here.
            float f = (float)v;
            value[key] = f;
        }

        /// <summary>
        /// Uses the same insertion scheme as InsertData_CustomDataType, reading each copied element
        /// through AsFloat.
        /// </summary>
        void InsertData_Single(int key, System.Object v)
        {
            JSONNode old = value[key];
            float f = (float)v;
            value[key] = f;
            if (old != null)
            {
                JSONNode front = new JSONArray();
                JSONNode back = new JSONArray();
                for (int i = 0; i <= key; i++)
                {
                    front[i] = value[i].AsFloat;
                }
                for (int i = key + 1; i < value.Count; i++)
                {
                    back[i + 1] = value[i].AsFloat;
                }
                front[front.Count + 1] = old;
                int j = front.Count;
                for (int i = 0; i < back.Count; i++)
                {
                    front[j] = back[i].AsFloat;
                    j++;
                }
                // 写回value
                for (int i = 0; i < front.Count; i++)
                {
                    value[i] = front[i].AsFloat;
                }
            }
        }


        public string GetData_String(int key)
        {
            // Falls back to an empty string, so a missing element reads as "" rather than null.
            string str = value[key].Value;
            if (str == null)
            {
                str = "";
            }
            return str;
        }

        void SetData_String(int key, System.Object v)
        {
            string str = (string)v;
            value[key] = str;
        }

        /// <summary>
        /// Uses the same insertion scheme as InsertData_CustomDataType, copying each element's
        /// text.
        /// </summary>
        void InsertData_String(int key, System.Object v)
        {
            JSONNode old = value[key];
            string str = (string)v;
            value[key] = str;
            if (old != null)
            {
                JSONNode front = new JSONArray();
                JSONNode back = new JSONArray();
                for (int i = 0; i <= key; i++)
                {
                    front[i] = value[i].Value;
                }
                for (int i = key + 1; i < value.Count; i++)
                {
                    back[i + 1] = value[i].Value;
                }
                front[front.Count + 1] = old;
                int j = front.Count;
                for (int i = 0; i < back.Count; i++)
                {
                    front[j] = back[i].Value;
                    j++;
                }
                // 写回value
                for (int i = 0; i < front.Count; i++)
                {
                    value[i] = front[i].Value;
                }
            }
        }

        /// <summary>
        /// Reads the full 64-bit tick count.
        /// </summary>
        public object GetData_DateTime(int key)
        {
            return new DateTime(ReadTicks(value[key]));
        }

        /// <summary>
        /// Parses the text as a whole long first. Only if that fails is the node read with AsFloat
        /// and truncated, so a number node holding 5 gives 5 ticks and text that is not a number
        /// gives 0.
        /// </summary>
        internal static long ReadTicks(JSONNode node)
        {
            long ticks;
            if (long.TryParse(node.Value, out ticks))
            {
                return ticks;
            }
            return (long)node.AsFloat;
        }

        void SetData_DateTime(int key, System.Object v)
        {
            // Convert.ToDateTime accepts a DateTime or a parseable string, and the ticks are taken
            // from the converted value.
            long time = Convert.ToDateTime(v).Ticks;
            // The tick count is stored as text, so every digit is kept.
            value[key] = time.ToString();
        }
        
        /// <summary>
        /// Uses the same insertion scheme as InsertData_CustomDataType, but passes every element
        /// through ReadTicks. The written array therefore holds tick text throughout, even for
        /// entries that were stored as numbers.
        /// </summary>
        void InsertData_DateTime(int key, System.Object v)
        {
            JSONNode old = value[key];
            long time = Convert.ToDateTime(v).Ticks;
            value[key] = time.ToString();
            if (old != null)
            {
                JSONNode front = new JSONArray();
                JSONNode back = new JSONArray();
                for (int i = 0; i <= key; i++)
                {
                    front[i] = ReadTicks(value[i]).ToString();
                }
                for (int i = key + 1; i < value.Count; i++)
                {
                    back[i + 1] = ReadTicks(value[i]).ToString();
                }
                front[front.Count + 1] = old;
                int j = front.Count;
                for (int i = 0; i < back.Count; i++)
                {
                    front[j] = ReadTicks(back[i]).ToString();
                    j++;
                }
                // 写回value
                for (int i = 0; i < front.Count; i++)
                {
                    value[i] = ReadTicks(front[i]).ToString();
                }
            }
        }

        public int Length()
        {
            return value.Count;
        }

        /// <summary>
        /// The delegate shapes Init assigns for the typed accessors; each one takes the element
        /// index.
        /// </summary>
        public delegate System.Object Getter(int key);
        public delegate void Setter(int key, System.Object v);
        public delegate void Insert(int key, System.Object v);
    }

    /// <summary>
    /// A map view over a JSON object keyed by strings, with the value type named under valueType.
    /// It works like CustomDataList but has no insert, and its struct setter checks the type in
    /// every build.
    /// </summary>
    [DataType]
    public class CustomDataMap : ICustomDataContainer
    {
        public JSONNode ctype;
        public JSONNode value;

        public Getter getter;
        public Setter setter;

        public CustomDataMap()
        {
        }

        /// <summary>
        /// Shares the field's nodes instead of copying them. Init throws for any value type it does
        /// not support.
        /// </summary>
        public CustomDataMap(CustomData customData)
        {
            ctype = customData.ctype;
            value = customData.value;
            Init();
        }

        private void Init()
        {
            string valueTypeName = ctype["valueType"].Value;
            switch (valueTypeName)
            {
                case ("Ublocky.CustomDataMap"):
                    throw new System.Exception("映射里面不能直接放映射，需要使用自定义类型包装。");
                case ("Ublocky.CustomDataList"):
                    throw new System.Exception("映射里面不能直接放列表，需要使用自定义类型包装。");
                case ("System.String"):
                    getter = GetData_String;
                    setter = SetData_String;
                    return;
                case ("System.Single"):
                    getter = GetData_Single;
                    setter = SetData_Single;
                    return;
                case ("System.Boolean"):
                    getter = GetData_Boolean;
                    setter = SetData_Boolean;
                    return;
                case ("System.DateTime"):
                    getter = GetData_DateTime;
                    setter = SetData_DateTime;
                    return;
                default:
                {
                    if (valueTypeName.StartsWith(CustomDataType.CUSTOM_DATA_TYPE_PREFIX))
                    {
                        getter = GetData_CustomDataType;
                        setter = SetData_CustomDataType;
                        return;
                    }
                    break;
                }
            }
            throw new System.Exception("未知类型");
        }

        /// <summary>
        /// Returns the keys in the order the JSON object enumerates them.
        /// </summary>
        internal List<string> getKeys()
        {
            List<string> keys = new List<string>();
            foreach(KeyValuePair<string, JSONNode> kv in value.AsObject)
            {
                keys.Add(kv.Key);
            }
            return keys;
        }
        internal void Remove(string index)
        {
            value.Remove(index);
        }

        /// <summary>
        /// Requires cd's typeSN to equal the text after the first '/' in valueType, so
        /// CustomDataType:L1/T1 must match T1. It then stores cd's value node itself.
        /// </summary>
        void SetData_CustomDataType(string key, System.Object v)
        {
            JSONNode ctypejson = this.ctype["valueType"];
            string valueTypeName = ctypejson.Value;
            CustomData cd = (CustomData)v;
            if (cd.typeSN == valueTypeName.Substring(valueTypeName.IndexOf('/') + 1))
            {
                value[key] = cd.value;
            }
            else
            {
                throw new System.InvalidCastException(ctype.ToString() + "自定义数据属性类型为" + valueTypeName + "，无法设置类型" + cd.typeSN);
            }
        }
        void SetData_Boolean(string key, System.Object v)
        {
            bool f = (bool)v;
            value[key] = f;
        }
        void SetData_Single(string key, System.Object v)
        {
            float f = (float)v;
            value[key] = f;
        }
        void SetData_String(string key, System.Object v)
        {
            string str = (string)v;
            value[key] = str;
        }
        /// <summary>
        /// Stores the date as tick text, like the list does, so ReadTicks reads it back exactly.
        /// </summary>
        void SetData_DateTime(string key, System.Object v)
        {
            long time = Convert.ToDateTime(v).Ticks;
            value[key] = time.ToString();
        }
        /// <summary>
        /// Stores a raw node with no type check, unlike the typed setters. The parameter hides the
        /// field, which is why the field is reached through this.value.
        /// </summary>
        public void SetData(string key, JSONNode value)
        {
            this.value[key] = value;
        }
        /// <summary>
        /// Returns null for a missing key. Otherwise it returns a new CustomData that shares that
        /// key's node, with typeSN taken from the text after the first '/'.
        /// </summary>
        public CustomData GetData_CustomDataType(string key)
        {
            string SN = ctype["valueType"].Value;
            CustomDataType cdt = CustomDataType.GetCustomDataTypeByLongSN(SN);

            JSONNode newtype = cdt.Json;
            JSONNode newvalue = value[key];
            if (newvalue == null)
            {
                return null;
            }
            //自定义结构体类型的key对应的值，是一个新建的自定义数据
            CustomData newdata = new CustomData();
            newdata.typeSN = SN.Substring(SN.IndexOf("/") + 1); ;
            newdata.ctype = newtype;
            newdata.value = newvalue;

            return newdata;
        }

        public string GetData_String(string key)
        {
            string str = value[key].Value;
            if (str == null)
            {
                str = "";
            }
            return str;
        }

        public object GetData_Single(string key)
        {
            return value[key].AsFloat;
        }
        public object GetData_Boolean(string key)
        {
            return value[key].AsBool;
        }
        /// <summary>
        /// Uses the list's ReadTicks, so both containers read dates the same way.
        /// </summary>
        public object GetData_DateTime(string key)
        {
            return new DateTime(CustomDataList.ReadTicks(value[key]));
        }



        public int Length()
        {
            return value.Count;
        }

        public delegate System.Object Getter(string key);
        public delegate void Setter(string key, System.Object v);
    }

}
