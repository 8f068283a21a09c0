// The program's start: typed commands, one a line, as a user's hand (wait, click, call, type, key, tree, quit).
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
            "call <object path> <Component.Method> [argument]   call what the Inspector would have wired\n" +
            "type <object path> <text> type into the InputField on that object and leave it\n" +
            "key <KeyCode>             press and release a key\n" +
            "tree                      print the active hierarchy with its texts\n" +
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
                    case "tree": Tree(); break;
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

        void Call(string rest)
        {
            var p = rest.Split(new[] { ' ' }, 3);
            if (p.Length < 2) throw new ArgumentException("call <object path> <Component.Method> [argument]");
            var go = Find(p[0]);
            int dot = p[1].LastIndexOf('.');
            var component = go.GetComponents<MonoBehaviour>().FirstOrDefault(c => c.GetType().Name == p[1].Substring(0, dot) || c.GetType().FullName == p[1].Substring(0, dot));
            if (component == null) throw new ArgumentException(p[0] + " has no " + p[1].Substring(0, dot));
            string method = p[1].Substring(dot + 1);
            var mi = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == (p.Length > 2 ? 1 : 0));
            if (mi == null) throw new ArgumentException("no public method " + p[1] + (p.Length > 2 ? "(argument)" : "()"));
            object[] args = p.Length > 2 ? new[] { Convert.ChangeType(p[2], mi.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) } : null;
            try { mi.Invoke(component, args); }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
        }

        void Type(string rest)
        {
            var p = rest.Split(new[] { ' ' }, 2);
            var field = Find(p[0]).GetComponent<InputField>();
            if (field == null) throw new ArgumentException(p[0] + " has no InputField");
            field.Type(p.Length > 1 ? p[1] : "");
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
            output.WriteLine(line);
            foreach (Transform c in t) Print(c, depth + 1);
        }
    }
}
