// The start: registers the game's scenes and resources, loads StartMenu and runs typed commands, one a line,
// from standard input or from the file named as the first argument.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Reads text commands and acts them out on the running scenes. Each input command either
    /// prints the active objects, prints one object's components, or feeds a click, pointer, move
    /// or pause into the engine and then advances frames so the scripts react before the next
    /// command runs.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Last position given by press or drag; release reuses it, so the pointer lets go where it
        /// was last held.
        /// </summary>
        static Vector2 pointer;

        /// <summary>
        /// Blank lines and lines starting with # are skipped without echo. Every other line is
        /// echoed with a "&gt; " prefix before it runs. The loop ends at end of input, on the quit
        /// command, or once Application.quitRequested is set, for example by a button's handler.
        /// The exit code is 0 in every case.
        /// </summary>
        public static int Main(string[] args)
        {
            Boot();
            // A missing file makes the StreamReader constructor throw before any command runs.
            TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
            string line;
            while ((line = input.ReadLine()) != null)
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                Console.WriteLine("> " + line.Trim());
                if (!Run(line) || Application.quitRequested) break;
            }
            return 0;
        }

        /// <summary>Registers the scenes and resources, loads StartMenu and lets it settle.</summary>
        public static void Boot()
        {
            // 1080 x 1920 matches the canvas size used by Build.Canvas, so one canvas unit stays
            // one screen pixel.
            Screen.SetResolution(1080, 1920, true);
            Assets.Register();
            Engine.RegisterScene("StartMenu", Scenes.StartMenu);
            Engine.RegisterScene("LevelMenu", Scenes.LevelMenu);
            Engine.RegisterScene("Game", Scenes.Game);
            // Three frames let the new scene's objects run their start-up and first updates before
            // the first command.
            Engine.LoadSceneNow("StartMenu");
            Engine.RunFrames(3);
        }

        /// <summary>Runs one command; false for quit.</summary>
        public static bool Run(string line)
        {
            // Empty entries are dropped, so repeated spaces never yield empty words. rest keeps
            // everything after the command word, inner spaces included, so paths with spaces still
            // work for tree, click and inspect.
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string rest = line.Trim().Substring(words[0].Length).Trim();
            try
            {
                switch (words[0])
                {
                    case "tree": Console.Write(Tree(rest)); break;
                    case "click":
                        GameObject target = Require(rest);
                        // Require has already printed why when it returns null. One frame gives
                        // the click handlers time to run.
                        if (target != null) { PointerSimulator.Click(target); Engine.RunFrames(1); }
                        break;
                    // press and drag run the same step: store x and y, hold the pointer down
                    // there, run a frame. A drag is just a second such command while the pointer
                    // is still held.
                    case "press": Pointer(words, true); break;
                    case "drag": Pointer(words, true); break;
                    case "release": Input.SetPointer(pointer, false); Engine.RunFrames(1); break;
                    case "move":
                        // The syntax is "move path x y". The path is the words between the command
                        // and the last two, rejoined with single spaces. For "move Canvas/Big
                        // Rock 1.5 -2" the path is "Canvas/Big Rock", x is 1.5, y is -2 and z is
                        // kept.
                        GameObject moved = Require(string.Join(" ", words.Skip(1).Take(words.Length - 3)));
                        if (moved != null)
                        {
                            moved.transform.position = new Vector3(number(words[words.Length - 2]), number(words[words.Length - 1]), moved.transform.position.z);
                            Engine.RunFrames(1);
                        }
                        break;
                    case "wait": Engine.RunSeconds(number(words[1])); break;
                    case "inspect": Console.Write(Inspect(rest)); break;
                    case "pause": Engine.ApplicationPause(true); Engine.RunFrames(1); break;
                    case "resume": Engine.ApplicationPause(false); Engine.RunFrames(1); break;
                    case "quit": Application.Quit(); return false;
                    default: Console.WriteLine("unknown command: " + words[0]); break;
                }
            }
            catch (Exception ex) when (ex is FormatException || ex is IndexOutOfRangeException)
            {
                // Only parse failures and missing arguments are reported this way; any other
                // exception leaves Run.
                Console.WriteLine("bad command: " + line.Trim());
            }
            return true;
        }

        /// <summary>
        /// The invariant culture makes "1.5" parse with a dot whatever the machine's locale.
        /// </summary>
        static float number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

        static void Pointer(string[] words, bool pressed)
        {
            pointer = new Vector2(number(words[1]), number(words[2]));
            Input.SetPointer(pointer, pressed);
            Engine.RunFrames(1);
        }

        /// <summary>The object at a path of names from a scene root, e.g. "Canvas/Play", active or not;
        /// "Level[4]" is the fifth of the siblings named Level.</summary>
        public static GameObject Find(string path)
        {
            // A name that itself contains '/' cannot be reached by a path.
            string[] parts = path.Split('/');
            // The active scene's roots come first, inactive ones included. Roots found through
            // live Transforms anywhere are appended, so objects outside the active scene are found
            // too. Distinct drops the duplicates, so for equal names an active-scene root wins at
            // index 0.
            Transform[] roots = UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects()
                .Concat(Object.FindObjectsOfType<Transform>().Select(t => t.root.gameObject)).Distinct().Select(g => g.transform).ToArray();
            Transform found = pick(roots, parts[0]);
            // Each later part is matched only among the direct children of the previous match. The
            // walk stops at the first miss.
            for (int i = 1; i < parts.Length && found != null; i++) found = pick(found.Cast<Transform>(), parts[i]);
            return found != null ? found.gameObject : null;
        }
        static Transform pick(System.Collections.Generic.IEnumerable<Transform> candidates, string part)
        {
            // For "Level[4]", open is 5, the digits "4" parse, and part becomes "Level", so
            // Skip(4) yields the fifth sibling of that name. open > 0 keeps a name that starts
            // with '[' whole. If the bracket holds no integer, TryParse leaves index 0 and the
            // name is matched literally.
            int index = 0, open = part.LastIndexOf('[');
            if (open > 0 && part.EndsWith("]") && int.TryParse(part.Substring(open + 1, part.Length - open - 2), out index)) part = part.Substring(0, open);
            return candidates.Where(t => t.name == part).Skip(index).FirstOrDefault();
        }

        static GameObject Require(string path)
        {
            GameObject go = Find(path);
            if (go == null) Console.WriteLine("no object at " + path);
            else if (!go.activeInHierarchy) { Console.WriteLine(path + " is not active"); return null; }
            return go;
        }

        public static string Tree(string path)
        {
            StringBuilder b = new StringBuilder();
            // An empty path lists every root of the active scene only, unlike Find.
            if (path.Length > 0)
            {
                GameObject go = Find(path);
                if (go == null) return "no object at " + path + "\n";
                tree(go.transform, 0, b);
            }
            else
                foreach (GameObject root in UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects())
                    tree(root.transform, 0, b);
            return b.ToString();
        }
        static void tree(Transform t, int depth, StringBuilder b)
        {
            // An inactive object is left out together with its whole subtree. Tree on an inactive
            // path therefore prints nothing.
            if (!t.gameObject.activeInHierarchy) return;
            b.Append(new string(' ', depth * 2)).Append(t.name);
            Text text = t.GetComponent<Text>();
            if (text != null && text.text.Length > 0) b.Append(" \"").Append(text.text).Append('"');
            b.Append('\n');
            // Children follow in sibling order, two spaces of indent per level.
            foreach (Transform child in t) tree(child, depth + 1, b);
        }

        public static string Inspect(string path)
        {
            GameObject go = Find(path);
            if (go == null) return "no object at " + path + "\n";
            StringBuilder b = new StringBuilder();
            b.Append(path).Append(go.activeInHierarchy ? "" : " (inactive)").Append(" at ").Append(go.transform.position).Append('\n');
            foreach (Component c in go.GetComponents<Component>())
            {
                // RectTransform derives from Transform, so it is skipped too.
                if (c is Transform) continue;
                b.Append("  ").Append(c.GetType().Name).Append('\n');
                foreach (string member in members(c)) b.Append("    ").Append(member).Append('\n');
            }
            return b.ToString();
        }
        // "name = value" for each public field, and each readable property the type itself declares.
        static IEnumerable<string> members(object target)
        {
            // Fields include inherited ones. Properties are limited to those the type itself
            // declares, which keeps the long lists inherited from Component and MonoBehaviour out.
            foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                yield return f.Name + " = " + show(f.GetValue(target));
            foreach (PropertyInfo p in target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                if (p.GetIndexParameters().Length == 0 && p.CanRead)
                {
                    object value;
                    // A getter that throws comes back wrapped in TargetInvocationException, and
                    // that property is simply left out.
                    try { value = p.GetValue(target); } catch (TargetInvocationException) { continue; }
                    yield return p.Name + " = " + show(value);
                }
        }
        static string show(object value)
        {
            // A destroyed Unity object compares equal to null only through UnityEngine.Object's
            // own ==, hence the typed pattern.
            if (value == null || (value is Object o && o == null)) return "null";
            if (value is Object u) return u.name;
            // Collections are shown element by element, recursively. Strings are excluded because
            // a string is itself a collection of chars.
            if (value is System.Collections.IEnumerable list && !(value is string))
                return "[" + string.Join(", ", list.Cast<object>().Select(show)) + "]";
            Type type = value.GetType();
            // A struct with no text of its own shows its public fields and properties.
            if (type.IsValueType && !type.IsPrimitive && !type.IsEnum && type.GetMethod("ToString", Type.EmptyTypes).DeclaringType == typeof(ValueType))
                return "{ " + string.Join(", ", members(value)) + " }";
            // Numbers print with a dot in any locale.
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
