/*
 * Builds, once per process, a catalogue of the types a block script may use, and answers lookups
 * and searches on it. The static constructor creates the single instance, fills the exclusion list
 * and then runs Init. Init puts a fixed set of common system and Unity types first. It then adds
 * each top-level public type that is not an open generic definition, taken from every loaded
 * assembly whose name lacks "Editor". The catalogue is a dictionary keyed by Type.FullName.
 * FindTypeByFullName resolves stored names, including array, List and custom-data forms, and
 * FindTypes does case-insensitive substring search for pickers.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Ublockly
{
    public class TypeManager
    {
        /// <summary>
        /// Created and filled inside the static constructor, so any caller of GetInstance sees a
        /// finished catalogue.
        /// </summary>
        private static readonly TypeManager Instance;
        private static List<string> ExcludeTypeName;
        /// <summary>
        /// Holds only the hand-picked root types from Init, in their listed order; types found by
        /// the assembly scan are not in it.
        /// </summary>
        public List<ScriptableTypeInfo> BaseTypeInfo { get; private set; } //base type to quick selsect
        /// <summary>
        /// Holds plain types only. Array and List forms are built on demand by FindTypeByFullName
        /// and are never stored here.
        /// </summary>
        public Dictionary<string, ScriptableTypeInfo> TypeInfo { get; private set; }
        /// <summary>
        /// Orders entries by display name using the default string comparer, which is
        /// culture-sensitive rather than ordinal.
        /// </summary>
        class NameFirst : Comparer<ScriptableTypeInfo>
        {
            public override int Compare(ScriptableTypeInfo x, ScriptableTypeInfo y)
            {
                return System.Collections.Generic.Comparer<string>.Default.Compare(x.name, y.name);
            }
        }
        /// <summary>
        /// Order matters here: Init reads ExcludeTypeName, so InitExclude must run before it.
        /// </summary>
        static TypeManager()
        {
            Instance = new TypeManager();
            InitExclude();
            Instance.Init();
        }
        public static TypeManager GetInstance()
        {
            return Instance;
        }
        static void InitExclude()
        {
            ExcludeTypeName = new List<string>();
            ExcludeTypeName.Add("SyntaxTree.VisualStudio.Unity.Bridge.AboutWindow");
        }

        /// <summary>
        /// Names containing "CustomDataType:" bypass the dictionary entirely. For other names,
        /// "Foo[]" looks up "Foo" and wraps the result as an array. A name containing ".List`1["
        /// looks up the text between the first "[" and the first "]"; for example,
        /// "System.Collections.Generic.List`1[UnityEngine.Vector3]" looks up "UnityEngine.Vector3"
        /// and wraps it in List.
        /// </summary>
        public ScriptableTypeInfo FindTypeByFullName(string _typeName) //name is type.FullName
        {
            if (_typeName.Contains("CustomDataType:"))
            {
                return MakeCustomDataTypeInfo(_typeName);
            }
            else
            {

                bool isArray = false;
                bool isList = false;
                string typeName = _typeName;


                if (typeName.EndsWith("[]"))
                {
                    isArray = true;
                    // Cuts the two trailing characters, so "UnityEngine.Vector3[]" becomes
                    // "UnityEngine.Vector3".
                    typeName = _typeName.Substring(0, _typeName.Length - 2);
                }
                else if (typeName.Contains(".List`1["))
                {
                    isList = true;
                    int index_start = _typeName.IndexOf("[")+1;
                    int index_end = _typeName.IndexOf("]");
                    typeName = _typeName.Substring(index_start, index_end - index_start);
                    
                }


                ScriptableTypeInfo info;
                // On a miss TryGetValue leaves info null, and that null is what the method
                // returns.
                if (TypeInfo.TryGetValue(typeName, out info))
                {
                    // A plain name returns the shared catalogue entry itself. Only array and List
                    // requests get a new info, created afresh on every call.
                    if (isArray | isList)
                    {
                        ScriptableTypeInfo typeInfo = MakeInfo(info.type, isArray, isList);
                        return typeInfo;

                    }

                }

                return info;
            }

        }
        /// <summary>
        /// The display name keeps the whole custom string; only the Type varies with the suffix.
        /// "[]" gives CustomData[], ".List`1[" gives List&lt;CustomData&gt;, and anything else
        /// gives CustomData.
        /// </summary>
        private ScriptableTypeInfo MakeCustomDataTypeInfo(string typeName)
        {
            Type t ;
            if (typeName.EndsWith("[]"))
            {
                t = typeof(CustomData[]);
            }
            else if (typeName.Contains(".List`1["))
            {
                t = typeof(System.Collections.Generic.List<CustomData>);
            }
            else
            {
                t = typeof(CustomData);
            }

            var info = new ScriptableTypeInfo(t, typeName);
           
            return info;
        }
        /// <summary>
        /// A null or empty search returns every catalogue entry and ignores exclude. Otherwise the
        /// method keeps entries whose display name or FullName contains the text, ignoring case. It
        /// drops entries whose display name exactly equals an exclude entry, then sorts what
        /// remains.
        /// </summary>
        public IEnumerable<ScriptableTypeInfo> FindTypes(string searching, string[] exclude = null)
        {
            if (exclude == null) exclude = new string[] { };

            if (string.IsNullOrEmpty(searching))
                return TypeInfo.Values;

            List<ScriptableTypeInfo> searchedTypes = new List<ScriptableTypeInfo>();
            foreach (var info in TypeInfo.Values)
            {
                if (info.name.IndexOf(searching, StringComparison.OrdinalIgnoreCase) >= 0
                    || info.type.FullName.IndexOf(searching, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    bool excluded = false;
                    for (int i = 0; i < exclude.Length; ++i)
                    {
                        if (exclude[i] == info.name)
                        {
                            excluded = true;
                            break;
                        }
                    }

                    if (!excluded)
                    {
                        searchedTypes.Add(info);
                    }
                }
            }

            // The entry whose display-name match starts earlier comes first; on equal positions
            // the shorter name wins. For "vec", "Vector2" (index 0, length 7) comes before
            // "Vector2Int" (index 0, length 10).
            searchedTypes.Sort(
                (x, y) =>
                {
                    int xIndex = y.name.IndexOf(searching, StringComparison.OrdinalIgnoreCase);
                    int yIndex = x.name.IndexOf(searching, StringComparison.OrdinalIgnoreCase);
                    int order = yIndex - xIndex;
                    if (order == 0)
                        return x.name.Length - y.name.Length;
                    return order;
                });
            return searchedTypes;
        }

        /// <summary>
        /// Array infos are named Name + "[]" and List infos "List`1[" + Name + "]", using the short
        /// Type.Name. For example, Vector3 as a list gives type List&lt;Vector3&gt; named
        /// "List`1[Vector3]".
        /// </summary>
        ScriptableTypeInfo MakeInfo(Type type, bool isArray,bool isList = false)
        {
            Type t;
            string typeName;
            if (isArray)
            {
                t = type.MakeArrayType();
                typeName = type.Name + "[]";

            }
            else if (isList)
            {
                t = MakeListType(type);
                typeName = "List`1[" + type.Name + "]";
            }
            else
            {
                t = type;
                typeName = type.Name;
            }


            var info = new ScriptableTypeInfo(t, typeName);
            return info;
        }
        /// <summary>
        /// Closes the open generic List&lt;&gt; over t at runtime, since the element type is only
        /// known as a Type object.
        /// </summary>
        Type MakeListType(Type t)
        {
            Type open = typeof(System.Collections.Generic.List<> );
            return open.MakeGenericType(new Type[]{ t});

        }


        void Init()
        {
            // common types
            ScriptableTypeInfo[] rootTypes =  {
            new ScriptableTypeInfo(typeof(bool)),
            new ScriptableTypeInfo(typeof(float), "Number"),
            new ScriptableTypeInfo(typeof(string)),
            new ScriptableTypeInfo(typeof(DateTime)),
            new ScriptableTypeInfo(typeof(object), "General Object"),

            new ScriptableTypeInfo(typeof(UnityEngine.Object), "Unity Object"),
            new ScriptableTypeInfo(typeof(GameObject), "GameObject"),
            new ScriptableTypeInfo(typeof(Vector2)),
            new ScriptableTypeInfo(typeof(Vector3)),
            new ScriptableTypeInfo(typeof(Vector4)),
            new ScriptableTypeInfo(typeof(Rect)),

            new ScriptableTypeInfo(typeof(Quaternion)),
            new ScriptableTypeInfo(typeof(Matrix4x4)),
            new ScriptableTypeInfo(typeof(Color)),
            new ScriptableTypeInfo(typeof(Color32)),
            new ScriptableTypeInfo(typeof(LayerMask)),


            new ScriptableTypeInfo(typeof(AnimationCurve)),
            new ScriptableTypeInfo(typeof(Gradient)),
            new ScriptableTypeInfo(typeof(RectOffset)),
            new ScriptableTypeInfo(typeof(GUIStyle)),
            new ScriptableTypeInfo(typeof(Sprite)),

            new ScriptableTypeInfo(typeof(Collision)),
            new ScriptableTypeInfo(typeof(Collision2D)),
            new ScriptableTypeInfo(typeof(Collider)),
            new ScriptableTypeInfo(typeof(Collider2D)),
            new ScriptableTypeInfo(typeof(Touch)),

            new ScriptableTypeInfo(typeof(UnityEngine.UI.Image)),
            new ScriptableTypeInfo(typeof(UnityEngine.UI.Text)),
            new ScriptableTypeInfo(typeof(UnityEngine.UI.Slider)),
            new ScriptableTypeInfo(typeof(Material)),
            new ScriptableTypeInfo(typeof(Camera)),

            new ScriptableTypeInfo(typeof(Font)),
            new ScriptableTypeInfo(typeof(Ray)),
            new ScriptableTypeInfo(typeof(RaycastHit)),
            new ScriptableTypeInfo(typeof(ParticleSystem)),

        };

            BaseTypeInfo = new List<ScriptableTypeInfo>();


            // get all types
            List<ScriptableTypeInfo> types = new List<ScriptableTypeInfo>();
            // Root types go in before the scan, so the scan's duplicate check skips them and they
            // keep their given display names, such as "Number" for float.
            foreach (var t in rootTypes)
            {
                types.Add(t);

                BaseTypeInfo.Add(t);
            }

            // Any assembly whose FullName contains "Editor" anywhere is skipped; the match is
            // case-sensitive.
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (var assembly in assemblies)
            {
                if (assembly.FullName.IndexOf("Editor") != -1) continue;

                // If GetTypes throws, that assembly contributes no types at all; the error is
                // logged and the scan moves on.
                try
                {
                    var atypes = assembly.GetTypes();

                    for (int k = 0; k < atypes.Length; ++k)
                    {
                        Type type = atypes[k];

                        // Nested public types carry NestedPublic rather than Public under
                        // VisibilityMask, so this test drops them too.
                        if (
                             ExcludeTypeName.IndexOf(type.FullName) != -1 //filter some not good api
                             || type.IsGenericTypeDefinition //filter  error class 
                             || ((type.Attributes & TypeAttributes.VisibilityMask) != TypeAttributes.Public)//only Public
                             || types.Exists(typeInfo => typeInfo.type == type)//dup
                             )
                            continue;

                        // Scanned types get their short Name as display name.
                        var info = MakeInfo(type, false);
                        types.Add(info);

                    }
                }
                catch (Exception ex)
                {
                    UnityEngine.Debug.LogError(ex);
                }


            }

            types.Sort(new NameFirst());
            TypeInfo = new Dictionary<string, ScriptableTypeInfo>();

            foreach (var t in types)
            {
                // Uses indexer assignment rather than Add. If two types from different assemblies
                // share a FullName, the later one in name order replaces the earlier instead of
                // throwing.
                TypeInfo[t.type.FullName] = t;
            }


        }
    }
}
