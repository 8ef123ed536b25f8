using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

namespace PRIREREN.Host
{
    /// <summary>
    /// The Unity player's part: builds the scenes of the table, plays frames, feeds the typed commands as input, and
    /// prints what OnGUI drew in the last frame and what was logged since the last print.
    /// Commands: click &lt;text&gt;[#k] (the k-th control of that text), type &lt;text&gt; (as written, one key a frame), key &lt;KeyCode&gt;, mouse &lt;object&gt; [u v], move &lt;object&gt; [u v] (the pointer only), drag &lt;from&gt; [u v] &lt;to&gt; [u v] (object: name or name#k),
    /// slide &lt;n&gt; &lt;value&gt;, frames &lt;n&gt;, screen, quit. Object names holding spaces are quoted.
    /// </summary>
    public sealed class Game
    {
        private readonly Dictionary<string, SceneSpec> _scenes = new Dictionary<string, SceneSpec>();
        private readonly List<string> _order = new List<string>();
        private int _logPrinted;
        private int _notesPrinted;

        /// <summary>Remarks about building scenes (missing classes, unknown scenes), in order.</summary>
        public readonly List<string> Notes = new List<string>();

        /// <summary>True after quit, or once Application.Quit went through.</summary>
        public bool Ended { get; private set; }

        /// <summary>A game over the given scenes (the first one starts); by default the game's own table, Scenes.All.</summary>
        public Game(IEnumerable<SceneSpec> scenes = null)
        {
            foreach (SceneSpec s in scenes ?? Scenes.All)
            {
                _scenes[s.Name] = s;
                _order.Add(s.Name);
            }
        }

        /// <summary>The controls drawn by OnGUI in the last frame.</summary>
        public IReadOnlyList<GuiControl> Controls { get { return Engine.Controls; } }

        /// <summary>Everything logged so far (Debug.Log, errors, exceptions thrown by the game's messages).</summary>
        public IReadOnlyList<string> Log { get { return Engine.Log; } }

        /// <summary>Empties the engine and builds the first scene of the table (or the one named); plays no frame.</summary>
        public void Start(string scene = null)
        {
            Engine.Reset();
            Engine.SceneNames.AddRange(_order);
            Engine.SceneLoader = Build;
            _logPrinted = 0;
            _notesPrinted = 0;
            Notes.Clear();
            Ended = false;
            Engine.LoadLevelNow(scene ?? _order[0], false);
        }

        private void Build(string name)
        {
            SceneSpec spec;
            if (!_scenes.TryGetValue(name, out spec))
            {
                Notes.Add("scene " + name + " is not in the scene table");
                return;
            }
            new SceneBuilder(Notes).Build(spec);
        }

        /// <summary>The live GameObject of that name (active ones first), or null; "name#k" is the k-th of that name (from 1).</summary>
        public GameObject Find(string name)
        {
            int k, hash = name.LastIndexOf('#');
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out k)) return Engine.GameObjects.Where(o => o.name == name.Substring(0, hash)).OrderBy(o => o.activeInHierarchy ? 0 : 1).ElementAtOrDefault(k - 1);
            return Engine.GameObjects.Where(o => o.name == name).OrderBy(o => o.activeInHierarchy ? 0 : 1).FirstOrDefault();
        }

        /// <summary>Plays n frames (stopping if the application quits).</summary>
        public void Frames(int n)
        {
            for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.RunFrame();
            if (Engine.QuitRequested) Ended = true;
        }

        /// <summary>Runs one command line and returns what the host prints after it.</summary>
        public string Run(string command)
        {
            StringBuilder sb = new StringBuilder();
            string line = (command ?? "").Trim();
            if (line.Length == 0 || line.StartsWith("#")) return "";
            int sp = line.IndexOf(' ');
            string verb = (sp < 0 ? line : line.Substring(0, sp)).ToLowerInvariant();
            string rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            try
            {
                switch (verb)
                {
                    case "click":
                        Engine.Click(rest);
                        Frames(1);
                        if (!Engine.LastClickConsumed) sb.AppendLine("(no enabled control '" + rest + "' in that frame)");
                        Frames(1);
                        break;
                    case "type":
                        // the text as written, one key a frame
                        bool typed = true;
                        foreach (char ch in sp < 0 ? "" : command.TrimStart().Substring(sp + 1))
                        {
                            Engine.TypeText(ch.ToString());
                            Frames(1);
                            typed &= Engine.LastTypeConsumed;
                        }
                        if (!typed) sb.AppendLine("(no text field in that frame)");
                        Frames(1);
                        break;
                    case "key":
                        KeyCode key;
                        key = Engine.KeyNamed(rest);
                        if (key == KeyCode.None) return "unknown key '" + rest + "'\n";
                        Engine.PressKey(key);
                        Frames(2);
                        break;
                    case "mouse":
                        {
                            List<string> args = Split(rest);
                            Vector2 uv = TakeUV(args);
                            GameObject target = FindArg(new List<string> { string.Join(" ", args) }, 0, sb);
                            if (target == null) break;
                            Engine.SetPointer(target, uv);
                            Engine.MouseDown();
                            Frames(1);
                            Engine.MouseUp();
                            Frames(2);
                            break;
                        }
                    case "move":
                        {
                            List<string> args = Split(rest);
                            Vector2 uv = TakeUV(args);
                            GameObject target = FindArg(new List<string> { string.Join(" ", args) }, 0, sb);
                            if (target == null) break;
                            Engine.SetPointer(target, uv);
                            Frames(1);
                            break;
                        }
                    case "drag":
                        {
                            List<string> args = Split(rest);
                            Vector2 uv = TakeUV(args);
                            List<string> head = args.Take(3).ToList();
                            Vector2 uv0 = args.Count == 4 ? TakeUV(head) : new Vector2(0.5f, 0.5f);
                            if (head.Count == 1) args.RemoveRange(1, 2);
                            GameObject from = FindArg(args, 0, sb);
                            GameObject to = FindArg(args, 1, sb);
                            if (from == null || to == null) break;
                            Engine.SetPointer(from, uv0);
                            Engine.MouseDown();
                            Frames(2);
                            Engine.SetPointer(to, uv);
                            Frames(2);
                            Engine.MouseUp();
                            Frames(2);
                            break;
                        }
                    case "slide":
                        {
                            List<string> args = Split(rest);
                            int index;
                            float value;
                            if (args.Count != 2 || !int.TryParse(args[0], out index)
                                || !float.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                                return "usage: slide <slider index> <value>\n";
                            Engine.Slide(index, value);
                            Frames(2);
                            break;
                        }
                    case "frames":
                        int n;
                        if (!int.TryParse(rest, out n) || n < 0) return "usage: frames <n>\n";
                        Frames(n);
                        break;
                    case "screen":
                        break;
                    case "quit":
                        Ended = true;
                        return "";
                    default:
                        return "unknown command '" + verb + "' (click, type, key, mouse, move, drag, slide, frames, screen, quit)\n";
                }
            }
            catch (Exception e)
            {
                sb.AppendLine("host error: " + e.GetType().Name + ": " + e.Message);
            }
            sb.Append(Print());
            if (Engine.QuitRequested)
            {
                Ended = true;
                sb.AppendLine("application quit");
            }
            return sb.ToString();
        }

        /// <summary>The screen (controls of the last frame) and the notes and log lines since the last print.</summary>
        public string Print()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "== frame {0}, t={1:0.00}s, level {2}",
                Engine.FrameCount, Engine.FrameCount * Engine.DeltaTime, Application.loadedLevelName));
            sb.Append(Screen());
            for (; _notesPrinted < Notes.Count; _notesPrinted++) sb.AppendLine("note: " + Notes[_notesPrinted]);
            string last = null;
            int repeat = 0;
            for (; _logPrinted < Engine.Log.Count; _logPrinted++)
            {
                string l = Engine.Log[_logPrinted];
                if (l == last) { repeat++; continue; }
                if (repeat > 0) sb.AppendLine("log: (the line above " + repeat + " more times)");
                sb.AppendLine("log: " + l);
                last = l;
                repeat = 0;
            }
            if (repeat > 0) sb.AppendLine("log: (the line above " + repeat + " more times)");
            return sb.ToString();
        }

        /// <summary>The controls of the last frame, one a line: kind, caption, value, a mark when disabled; inside windows indented; then the puzzle's grid.</summary>
        public string Screen()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GuiControl c in Engine.Controls)
            {
                if (c.Kind == "Texture") continue;
                if ((c.Kind == "Label" || c.Kind == "Box") && c.Caption.Length == 0) continue;
                sb.Append(c.Window != null && c.Kind != "Window" ? "    " : "  ");
                sb.Append(c.Kind.PadRight(12));
                sb.Append(c.Caption.Replace("\n", "\\n"));
                if (c.Value != null) sb.Append(" = ").Append(c.Value.Replace("\n", "\\n"));
                if (!c.Enabled) sb.Append("  (disabled)");
                sb.AppendLine();
            }
            foreach (GUIText t in UnityEngine.Object.FindObjectsOfType(typeof(GUIText)))
                if (t.enabled && t.text.Length > 0 && t.material.color.a > 0f) sb.AppendLine("  GUIText     " + t.text.Replace("\n", "\\n"));
            foreach (GUITexture t in UnityEngine.Object.FindObjectsOfType(typeof(GUITexture)))
                if (t.enabled && t.texture != null && t.color.a > 0f) sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "  GUITexture  [{0}] at {1:0},{2:0}", t.texture.name, t.pixelInset.x, t.pixelInset.y));
            PuzzleState s = UnityEngine.Object.FindObjectOfType(typeof(GridVisual)) != null ? GameSingleton.Instance.PuzzleRuleManager?.State : null;
            if (s != null)
            {
                // the puzzle's tokens, top row first; a cell (i, j) is at Grid u=(j+.5)/columns v=1-(i+.5)/lines
                sb.AppendLine("  Grid        u=" + string.Join(" ", Enumerable.Range(0, s.Columns).Select(j => ((j + .5f) / s.Columns).ToString("0.00", CultureInfo.InvariantCulture))));
                for (int i = 0; i < s.Lines; i++)
                    sb.AppendLine("  Grid v=" + (1 - (i + .5f) / s.Lines).ToString("0.00", CultureInfo.InvariantCulture) + "    " + string.Join("  ", Enumerable.Range(0, s.Columns).Select(j => Short(s.GetToken(i, j)))));
            }
            return sb.ToString();
        }

        /// <summary>A token's short name: its first three letters, or two and its number (Event0: Ev0).</summary>
        private static string Short(PRIREREN.Enums.TokenType t)
        {
            string n = t.ToString();
            return n.Substring(0, 2) + n[char.IsDigit(n[n.Length - 1]) ? n.Length - 1 : 2];
        }

        private static List<string> Split(string s)
        {
            List<string> res = new List<string>();
            StringBuilder cur = new StringBuilder();
            bool quoted = false, any = false;
            foreach (char ch in s)
            {
                if (ch == '"') { quoted = !quoted; any = true; continue; }
                if (ch == ' ' && !quoted)
                {
                    if (any) res.Add(cur.ToString());
                    cur.Clear();
                    any = false;
                    continue;
                }
                cur.Append(ch);
                any = true;
            }
            if (any) res.Add(cur.ToString());
            return res;
        }

        /// <summary>Removes a trailing "u v" pair of numbers; (0.5, 0.5) when there is none.</summary>
        private static Vector2 TakeUV(List<string> args)
        {
            float u, v;
            if (args.Count >= 3
                && float.TryParse(args[args.Count - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out u)
                && float.TryParse(args[args.Count - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out v))
            {
                args.RemoveRange(args.Count - 2, 2);
                return new Vector2(u, v);
            }
            return new Vector2(0.5f, 0.5f);
        }

        /// <summary>The object named by argument i.</summary>
        private GameObject FindArg(List<string> args, int i, StringBuilder sb)
        {
            string name = i < args.Count ? args[i] : "";
            GameObject go = Find(name);
            if (go == null) sb.AppendLine("(no object '" + name + "')");
            return go;
        }
    }
}
