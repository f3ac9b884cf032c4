// Stand-in for the device's screen and touch panel: the console player. It reads commands, one a
// line, runs the frames each needs and prints what it is asked (see README for the commands).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class ConsolePlayer
    {
        private const int SwipeFrames = 8;

        /// <summary>Builds the first scene, then runs the commands until the input ends, quit, or Application.Quit.</summary>
        public static void Run(TextReader input, string firstScene)
        {
            SceneManagement.SceneManager.Build(firstScene);
            string line;
            while (!Application.quitting && (line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                if (line == "quit") break;
                try { Execute(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)); }
                catch (Exception e) { Console.WriteLine("Error: " + (e is TargetInvocationException t ? t.InnerException : e).Message); }
            }
        }

        private static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        public static void Execute(string[] a)
        {
            switch (a[0])
            {
                case "wait": PlayerLoop.Run(F(a[1])); break;
                case "call": Call(a[1], a.Length > 2 ? string.Join(" ", a.Skip(2)) : null); PlayerLoop.Step(); break;
                case "slider": SetSlider(a[1], F(a[2])); PlayerLoop.Step(); break;
                case "type": ((Text)Field(a[1])).text = a.Length > 2 ? string.Join(" ", a.Skip(2)) : ""; PlayerLoop.Step(); break;
                case "press": Press(a[1], 0); break;
                case "hold": Press(a[1], F(a[2])); break;
                case "tap": Touches(new[] { new Vector2(Screen.width / 2f, Screen.height / 2f) }, new[] { new Vector2(Screen.width / 2f, Screen.height / 2f) }, 1); break;
                case "swipe": Touches(new[] { new Vector2(F(a[1]), F(a[2])) }, new[] { new Vector2(F(a[3]), F(a[4])) }, SwipeFrames); break;
                case "pinch": Pinch(a[1] == "out"); break;
                case "key":
                    if (a[1] != "escape") throw new ArgumentException("only 'key escape'");
                    Input.Feed(null, KeyCode.Escape);
                    PlayerLoop.Run(0.1f);
                    break;
                case "pause": PlayerLoop.Pause(true); PlayerLoop.Step(); break;
                case "resume": PlayerLoop.Pause(false); PlayerLoop.Step(); break;
                case "show": Console.Write(Show(a.Length > 1 ? a[1] : null)); break;
                default: throw new ArgumentException("unknown command " + a[0]);
            }
        }

        private static MonoBehaviour Instance(string typeName)
        {
            MonoBehaviour[] all = PlayerLoop.behaviours.Where(b => !b.destroyed && (b.GetType().Name == typeName || b.GetType().FullName == typeName)).ToArray();
            MonoBehaviour mb = all.FirstOrDefault(b => b.gameObject.activeInHierarchy) ?? all.FirstOrDefault();
            if (mb == null) throw new ArgumentException("no " + typeName + " in the scene");
            return mb;
        }

        /// <summary>What a button's onClick in the scene would call.</summary>
        public static void Call(string target, string arg)
        {
            int dot = target.LastIndexOf('.');
            MonoBehaviour mb = Instance(target.Substring(0, dot));
            string name = target.Substring(dot + 1);
            int n = arg == null ? 0 : 1;
            MethodInfo m = mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == n);
            if (m == null) throw new ArgumentException("no public " + target + " with " + n + " argument(s)");
            object[] args = n == 0 ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
            object result = m.Invoke(mb, args);
            if (result is IEnumerator e) mb.StartCoroutine(e);
            else if (m.ReturnType != typeof(void)) Console.WriteLine("= " + result);
        }

        /// <summary>The object a "Type.field" of the scene's instance of Type holds.</summary>
        private static object Field(string target)
        {
            int dot = target.LastIndexOf('.');
            MonoBehaviour mb = Instance(target.Substring(0, dot));
            return SceneManagement.SceneManager.FieldOf(mb.GetType(), target.Substring(dot + 1)).GetValue(mb);
        }

        private static void SetSlider(string target, float value)
        {
            var slider = (Slider)Field(target);
            slider.value = value;
            slider.onValueChanged.Invoke();
        }

        /// <summary>The active object of that name, or of that path of names ("Pages[1]/ZukanContents[0]").</summary>
        private static GameObject Named(string name)
        {
            string[] path = name.Split('/');
            GameObject go = PlayerLoop.allObjects.LastOrDefault(g => !g.destroyed && g.activeInHierarchy && IsAt(g.transform, path, path.Length - 1));
            if (go == null) throw new ArgumentException("no active object named " + name);
            return go;
        }

        private static bool IsAt(Transform t, string[] path, int i)
        {
            return t != null && t.gameObject.name == path[i] && (i == 0 || IsAt(t.parent, path, i - 1));
        }

        private static void Handlers<T>(GameObject go, Action<T> send)
        {
            foreach (Component c in go.components.ToArray()) if (c is T h && !c.destroyed) send(h);
        }

        /// <summary>Pointer down on the named object, held for the given seconds, then up and click.</summary>
        private static void Press(string name, float seconds)
        {
            // Events go only to the components on the named object itself, at its transform
            // position, whereas Unity's event system finds the target by a raycast from the touch.
            GameObject go = Named(name);
            Vector2 p = go.transform.position;
            var data = new PointerEventData { position = p };
            Touch T(TouchPhase phase) { return new Touch { fingerId = 0, position = p, phase = phase }; }
            Input.Feed(new[] { T(TouchPhase.Began) }, KeyCode.None, () =>
            {
                Handlers<IPointerEnterHandler>(go, h => h.OnPointerEnter(data));
                Handlers<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            });
            int frames = Math.Max(1, (int)Math.Round(seconds / PlayerLoop.FrameStep));
            for (int i = 0; i < frames; i++) Input.Feed(new[] { T(TouchPhase.Stationary) });
            Input.Feed(new[] { T(TouchPhase.Ended) }, KeyCode.None, () =>
            {
                Handlers<IPointerUpHandler>(go, h => h.OnPointerUp(data));
                // Only Button components receive the click here, while Unity would call every
                // pointer-click handler on the object.
                Handlers<Button>(go, b => b.OnPointerClick(data));
                Handlers<IPointerExitHandler>(go, h => h.OnPointerExit(data));
            });
            while (Input.pending) PlayerLoop.Step();
            PlayerLoop.Run(0.1f);
        }

        /// <summary>Touches moving from their start to their end points over the given frames. One finger
        /// drags the active scroll rect, as the event system sends it the touch.</summary>
        private static void Touches(Vector2[] from, Vector2[] to, int frames)
        {
            // A scroll rect is reached only by a one-finger gesture, and then it is always the
            // last active one, whatever the touch position. It is moved by the horizontal distance
            // alone, whereas Unity's event system would pick the scroll rect under the finger by
            // raycast.
            ScrollRect scroll = from.Length == 1 ? PlayerLoop.behaviours.OfType<ScrollRect>().LastOrDefault(s => !s.destroyed && s.gameObject.activeInHierarchy) : null;
            for (int f = 0; f <= frames; f++)
            {
                float t = frames == 0 ? 1 : (float)f / frames;
                var touches = new Touch[from.Length];
                for (int i = 0; i < from.Length; i++)
                    touches[i] = new Touch
                    {
                        fingerId = i,
                        position = from[i] + (to[i] - from[i]) * t,
                        phase = f == 0 ? TouchPhase.Began : f == frames ? TouchPhase.Ended : TouchPhase.Moved
                    };
                Action events = null;
                if (scroll != null && f == 0) events = () => Handlers<IPointerEnterHandler>(scroll.gameObject, h => h.OnPointerEnter(new PointerEventData { position = from[0] }));
                else if (scroll != null) events = () => scroll.Drag((to[0].x - from[0].x) / frames);
                Input.Feed(touches, KeyCode.None, events);
            }
            while (Input.pending) PlayerLoop.Step();
            PlayerLoop.Run(0.1f);
        }

        private static void Pinch(bool outward)
        {
            float cx = Screen.width / 2f, cy = Screen.height / 2f, near = Screen.width * 0.1f, far = Screen.width * 0.45f;
            Vector2[] inner = { new Vector2(cx - near, cy), new Vector2(cx + near, cy) };
            Vector2[] outer = { new Vector2(cx - far, cy), new Vector2(cx + far, cy) };
            Touches(outward ? inner : outer, outward ? outer : inner, SwipeFrames);
        }

        /// <summary>The screen as text: the active objects with their texts and sprite names.</summary>
        public static string Show(string name)
        {
            var sb = new StringBuilder();
            IEnumerable<GameObject> roots = name == null
                ? PlayerLoop.allObjects.Where(g => !g.destroyed && g.transform.parent == null && g.activeInHierarchy)
                : new[] { Named(name) };
            foreach (GameObject root in roots.ToArray()) Describe(root, 0, sb);
            return sb.ToString();
        }

        private static bool Describe(GameObject go, int depth, StringBuilder sb)
        {
            var line = new StringBuilder();
            foreach (Component c in go.components)
            {
                if (c is Graphic g && g.color.a <= 0) continue;
                if (c is Text t && t.text.Length > 0) line.Append(" \"" + t.text.Replace("\n", "\\n") + "\"");
                if (c is Image i && i.sprite != null && i.sprite.name != "blank") line.Append(" [" + i.sprite.name + "]");
                if (c is RawImage r && r.texture != null) line.Append(" [" + (r.texture.name.Length > 0 ? r.texture.name : r.texture.width + "x" + r.texture.height) + "]");
            }
            var children = new StringBuilder();
            foreach (Transform child in go.transform.children)
                if (child.gameObject.activeSelf) Describe(child.gameObject, depth + 1, children);
            if (line.Length == 0 && children.Length == 0 && (!go.panel || go.components.OfType<Image>().Any())) return false;
            sb.Append(new string(' ', depth * 2)).Append(go.name).Append(line).Append('\n').Append(children);
            return true;
        }
    }
}
