// The program's start: typed commands, one a line, as a user's hand (wait, click, call, type, key, press/drag/release and two-finger drags on the screen, the user's blocks and messages on the block editor page, the device's tilt, tree, quit).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    public class Commands
    {
        readonly TextWriter output;
        public Commands(TextWriter output) { this.output = output; }

        public const string Help =
            "wait <seconds>            run game time\n" +
            "click <object path>       press the Button (or Toggle) on that object\n" +
            "call <object path> <Component.Method> [argument[|argument]]   call what the Inspector would have wired (a result is printed)\n" +
            "type <object path> <text> type into the InputField on that object and leave it (or set its Slider)\n" +
            "key <KeyCode>             press and release a key\n" +
            "press <x> <y>             put a finger (the mouse button) down at that screen point\n" +
            "drag <x1> <y1> <x2> <y2> [seconds]   move the finger from one point to the other (put down first if up)\n" +
            "release                   lift the finger\n" +
            "drag2 <ax> <ay> <bx> <by> <ax2> <ay2> <bx2> <by2> [seconds]   two fingers down, moved, lifted\n" +
            "gyro <x> <y> <z>          turn the phone: the gyroscope's attitude as angles in degrees (x down, y right)\n" +
            "tree                      print the active hierarchy with its texts (and where 3D objects are on the screen)\n" +
            "blocks <xml>              the user's blocks on the block editor page (Blockly XML on one line)\n" +
            "page <url>                a message from the block editor page (e.g. dorritor://loadAllBlocks)\n" +
            "quit";

        /// <summary>执行一行命令; quit 时返回 false.</summary>
        public bool Run(string line)
        {
            line = line.Trim();
            if (line == "" || line.StartsWith("#")) return true;
            var parts = line.Split(new[] { ' ' }, 2);
            string rest = parts.Length > 1 ? parts[1].Trim() : "";
            try
            {
                switch (parts[0].ToLowerInvariant())
                {
                    case "wait": Host.Run(float.Parse(rest, CultureInfo.InvariantCulture)); break;
                    case "click": Click(rest); Host.Step(); break;
                    case "call": Call(rest); Host.Step(); break;
                    case "type": Type(rest); Host.Step(); break;
                    case "key": Key(rest); break;
                    case "press": Press(Numbers(rest, 2)); break;
                    case "drag": Drag(Numbers(rest, 4)); break;
                    case "release": Release(); break;
                    case "drag2": Drag2(Numbers(rest, 8)); break;
                    case "gyro": Gyro(Numbers(rest, 3)); break;
                    case "tree": Tree(); break;
                    case "blocks": UniWebView.HostSetWorkspace(rest); Host.Step(); break;
                    case "page": UniWebView.HostMessage(rest); Host.Step(); break;
                    case "quit": return false;
                    case "help": output.WriteLine(Help); break;
                    default: output.WriteLine("? unknown command: " + parts[0] + "\n" + Help); break;
                }
            }
            catch (Exception ex) when (!(ex is OutOfMemoryException))
            {
                output.WriteLine("? " + ex.Message);
            }
            return !Application.quitRequested;
        }

        /// <summary>按路径 (a/b/c) 或名字找激活的物体; 同名兄弟里的第 n 个写作 name[n] (tree 这样打印).</summary>
        public static GameObject Find(string path)
        {
            var go = GameObject.Find(path);
            if (go != null) return go;
            // 名字里带 / 的物体 (地图上的物体叫 "类别/图标/模型")
            go = Resources.FindObjectsOfTypeAll<GameObject>().FirstOrDefault(g => g.activeInHierarchy && g.name == path);
            if (go != null) return go;
            var last = Regex.Replace(path.Split('/').Last(), @"\[\d+\]$", "");
            go = Resources.FindObjectsOfTypeAll<GameObject>().FirstOrDefault(g => g.activeInHierarchy && g.name == last && PathOf(g.transform).EndsWith(path));
            if (go == null) throw new ArgumentException("no active object " + path);
            return go;
        }
        static string PathOf(Transform t) { return t.parent == null ? NameOf(t) : PathOf(t.parent) + "/" + NameOf(t); }
        /// <summary>名字; 激活的同名兄弟里排第 n (n 从 2 起) 的加上 [n].</summary>
        static string NameOf(Transform t)
        {
            if (t.parent == null) return t.name;
            int i = t.parent.Cast<Transform>().Where(c => c.name == t.name && c.gameObject.activeInHierarchy).ToList().IndexOf(t);
            return i > 0 ? t.name + "[" + (i + 1) + "]" : t.name;
        }

        void Click(string path)
        {
            var go = Find(path);
            var button = go.GetComponent<Button>();
            if (button != null) { button.Press(); return; }
            var toggle = go.GetComponent<Toggle>();
            if (toggle != null) { toggle.Press(); return; }
            throw new ArgumentException(path + " has no Button or Toggle");
        }

        /// <summary>
        /// 调 Inspector 会连的公开方法. 参数 (可以几个, 用 | 隔开): 字符串, 数字, 枚举名字, 向量 (x,y,z), 指针事件 (屏幕上的点 x,y), 或物体路径 (参数是物体或组件时).
        /// 方法有返回值时打印出来.
        /// </summary>
        void Call(string rest)
        {
            var p = rest.Split(new[] { ' ' }, 3);
            if (p.Length < 2) throw new ArgumentException("call <object path> <Component.Method> [argument[|argument...]]");
            var go = Find(p[0]);
            int dot = p[1].LastIndexOf('.');
            var component = go.GetComponents<MonoBehaviour>().FirstOrDefault(c => c.GetType().Name == p[1].Substring(0, dot) || c.GetType().FullName == p[1].Substring(0, dot));
            if (component == null) throw new ArgumentException(p[0] + " has no " + p[1].Substring(0, dot));
            string method = p[1].Substring(dot + 1);
            var values = p.Length > 2 ? p[2].Split('|') : new string[0];
            var mi = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == values.Length);
            if (mi == null) throw new ArgumentException("no public method " + p[1] + " with " + values.Length + " argument(s)");
            var args = mi.GetParameters().Select((pi, i) => Argument(values[i], pi.ParameterType)).ToArray();
            try
            {
                var result = mi.Invoke(component, args);
                if (mi.ReturnType != typeof(void)) output.WriteLine("= " + Convert.ToString(result, CultureInfo.InvariantCulture));
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
        }

        static object Argument(string value, Type type)
        {
            if (type == typeof(GameObject)) return Find(value);
            if (typeof(Component).IsAssignableFrom(type)) return Find(value).GetComponent(type);
            if (type == typeof(UnityEngine.EventSystems.PointerEventData)) { var q = Coordinates(value); return new UnityEngine.EventSystems.PointerEventData { position = new Vector2(q[0], q[1]) }; }
            if (type.IsEnum) return Enum.Parse(type, value, true);
            if (type == typeof(Vector3)) { var v = Coordinates(value); return new Vector3(v[0], v[1], v[2]); }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>"x,y[,z]" 的数.</summary>
        static float[] Coordinates(string value) { return value.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray(); }

        void Type(string rest)
        {
            var p = rest.Split(new[] { ' ' }, 2);
            var go = Find(p[0]);
            var slider = go.GetComponent<Slider>();
            if (slider != null) { slider.value = float.Parse(p[1], CultureInfo.InvariantCulture); return; }
            var field = go.GetComponent<InputField>();
            if (field == null) throw new ArgumentException(p[0] + " has no InputField or Slider");
            field.Type(p.Length > 1 ? p[1] : "");
        }

        static float[] Numbers(string rest, int count)
        {
            var p = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            if (p.Length < count) throw new ArgumentException("needs " + count + " numbers");
            return p;
        }

        /// <summary>手指 (鼠标左键) 在屏幕上这一点按下, 过一帧.</summary>
        static void Press(float[] p)
        {
            Input.mousePosition = new Vector3(p[0], p[1], 0);
            Input.SetKey(KeyCode.Mouse0, true);
            Host.Step();
        }

        /// <summary>按着的手指在几秒里 (默认 0.5) 匀速移到另一点, 每帧一步; 没按着就先在起点按下.</summary>
        static void Drag(float[] p)
        {
            if (!Input.GetMouseButton(0)) Press(p);
            var from = new Vector3(p[0], p[1], 0);
            var to = new Vector3(p[2], p[3], 0);
            int frames = Mathf.Max(1, (int)Math.Round((p.Length > 4 ? p[4] : 0.5f) / Time.Step));
            for (int i = 1; i <= frames; i++)
            {
                Input.mousePosition = Vector3.Lerp(from, to, (float)i / frames);
                Host.Step();
            }
        }

        /// <summary>抬起手指, 过一帧.</summary>
        static void Release()
        {
            Input.SetKey(KeyCode.Mouse0, false);
            Host.Step();
        }

        /// <summary>两根手指: 在 a, b 按下, 几秒里 (默认 0.5) 移到 a2, b2, 抬起.</summary>
        static void Drag2(float[] p)
        {
            Vector2 a = new Vector2(p[0], p[1]), b = new Vector2(p[2], p[3]), a2 = new Vector2(p[4], p[5]), b2 = new Vector2(p[6], p[7]);
            int frames = Mathf.Max(1, (int)Math.Round((p.Length > 8 ? p[8] : 0.5f) / Time.Step));
            Input.SetTouches(new Touch { fingerId = 0, position = a, phase = TouchPhase.Began }, new Touch { fingerId = 1, position = b, phase = TouchPhase.Began });
            Host.Step();
            Vector2 lastA = a, lastB = b;
            for (int i = 1; i <= frames; i++)
            {
                Vector2 na = Vector2.Lerp(a, a2, (float)i / frames), nb = Vector2.Lerp(b, b2, (float)i / frames);
                Input.SetTouches(new Touch { fingerId = 0, position = na, deltaPosition = na - lastA, phase = TouchPhase.Moved },
                                 new Touch { fingerId = 1, position = nb, deltaPosition = nb - lastB, phase = TouchPhase.Moved });
                lastA = na; lastB = nb;
                Host.Step();
            }
            Input.SetTouches(new Touch { fingerId = 0, position = a2, phase = TouchPhase.Ended }, new Touch { fingerId = 1, position = b2, phase = TouchPhase.Ended });
            Host.Step();
            Input.SetTouches();
            Host.Step();
        }

        /// <summary>手机转到这个姿态 (陀螺仪的 attitude, 欧拉角), 过一帧.</summary>
        static void Gyro(float[] p)
        {
            Input.gyro.attitude = Quaternion.Euler(p[0], p[1], p[2]);
            Host.Step();
        }

        void Key(string name)
        {
            var key = (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
            Input.SetKey(key, true);
            Host.Step();
            Input.SetKey(key, false);
            Host.Step();
        }

        public void Tree()
        {
            output.WriteLine("== scene " + SceneManager.GetActiveScene().name);
            foreach (var go in GameObject.FindObjectsOfType<Transform>().Where(t => t.parent == null).Select(t => t.gameObject))
                Print(go.transform, 0);
        }
        void Print(Transform t, int depth)
        {
            if (!t.gameObject.activeInHierarchy) return;
            var comps = t.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name);
            string line = new string(' ', depth * 2) + NameOf(t);
            if (comps.Any()) line += " [" + string.Join(", ", comps) + "]";
            var text = t.GetComponent<Text>();
            if (text != null && text.enabled && text.text != "") line += " \"" + text.text.Replace("\n", "\\n") + "\"";
            var image = t.GetComponent<Image>();
            if (image != null && image.sprite != null) line += " {" + image.sprite.name + "}";
            var input = t.GetComponent<InputField>();
            if (input != null) line += " <" + input.text + ">";
            // 3D 物体在画面上的位置 (主相机或别的相机拍到它时)
            if (t.GetComponent<Collider>() != null && !(t is RectTransform))
                foreach (var cam in new[] { Camera.main }.Concat(GameObject.FindObjectsOfType<Camera>()))
                {
                    if (cam == null) continue;
                    var sp = cam.WorldToScreenPoint(t.position);
                    if (sp.z <= 0 || sp.x < 0 || sp.y < 0 || sp.x > Screen.width || sp.y > Screen.height) continue;
                    line += " @(" + Mathf.RoundToInt(sp.x) + "," + Mathf.RoundToInt(sp.y) + ")";
                    break;
                }
            output.WriteLine(line);
            // 一串一样的空子物体 (同名, 同组件, 没有文字和子物体) 只打一行, 带个数
            var children = t.Cast<Transform>().Where(c => c.gameObject.activeInHierarchy).ToList();
            for (int i = 0; i < children.Count; i++)
            {
                int n = 1;
                while (Plain(children[i]) && i + n < children.Count && Plain(children[i + n]) && children[i + n].name == children[i].name
                       && Components(children[i + n]) == Components(children[i])) n++;
                if (n > 1)
                {
                    output.WriteLine(new string(' ', (depth + 1) * 2) + children[i].name + " [" + Components(children[i]) + "] x" + n);
                    i += n - 1;
                }
                else Print(children[i], depth + 1);
            }
        }
        static string Components(Transform t) { return string.Join(", ", t.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name)); }
        static bool Plain(Transform t) { return t.childCount == 0 && t.GetComponent<Text>() == null && t.GetComponent<Collider>() == null; }
    }
}
