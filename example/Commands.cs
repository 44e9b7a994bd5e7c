/*
 * Parses one text line into a command and runs it against the current scene, reporting through
 * output. Run tokenizes the line and dispatches on the first word; object arguments resolve
 * through FindPath, which every command reaches via Need, and positions become screen coordinates
 * through ScreenPos. Input commands set Host's pointer, mouse and key state and usually advance
 * one Host.Frame so components see the change, while show walks the hierarchy and prints each
 * active object's state. Argument errors become an error line instead of stopping the loop.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example {
    // The host's command loop: one command a line (see README), driving the engine stand-in as a player would.
    public static class Commands {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static void Run(string line, TextWriter output) {
            // Everything after the first '#' is dropped, even inside quotes, so note lines and
            // trailing notes are ignored.
            int hash = line.IndexOf('#');
            if (hash >= 0) line = line.Substring(0, hash);
            line = line.Trim();
            if (line.Length == 0) return;
            // A token is a quoted run or a run of non-spaces, with quotes removed: click "Menu
            // Btn" gives [click, Menu Btn], and rest is Menu Btn.
            var toks = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToArray();
            // Only the command word is lowercased; object names keep their case for lookup.
            string cmd = toks[0].ToLowerInvariant(), rest = line.Substring(toks[0].Length).Trim().Trim('"');
            try {
                switch (cmd) {
                    case "frames": Host.Frames(int.Parse(toks[1], Inv)); break;
                    case "wait": Host.Wait(float.Parse(toks[1], Inv)); break;
                    case "click": {
                        var g = Need(rest); var b = g.GetComponent<Button>();
                        if (b == null) throw new ArgumentException(rest + " has no Button");
                        // pointerOverUI stays true through the click and one frame and is cleared
                        // in finally; a hidden, disabled or non-interactable button still costs a
                        // frame but gets no click and no error.
                        Host.pointerOverUI = true;
                        try {
                            if (g.activeInHierarchy && b.isActiveAndEnabled && b.IsInteractable()) b.onClick.Invoke();
                            Host.Frame();
                        } finally { Host.pointerOverUI = false; }
                        break;
                    }
                    case "drag": {
                        var g = Need(toks[1]); var onto = Need(toks[2]);
                        Host.mousePosition = ScreenPos(onto.transform);
                        var e = new PointerEventData(EventSystem.current) { position = Host.mousePosition, pointerDrag = g, pointerEnter = onto };
                        Host.pointerOverUI = true;
                        try {
                            // Handlers run in this order: OnDrag on the dragged object,
                            // OnPointerEnter on the target, a frame, then OnEndDrag and
                            // OnPointerExit.
                            foreach (var h in g.GetComponents<IDragHandler>()) h.OnDrag(e);
                            foreach (var h in onto.GetComponents<IPointerEnterHandler>()) h.OnPointerEnter(e);
                            Host.Frame();
                            foreach (var h in g.GetComponents<IEndDragHandler>()) h.OnEndDrag(e);
                            foreach (var h in onto.GetComponents<IPointerExitHandler>()) h.OnPointerExit(e);
                        } finally { Host.pointerOverUI = false; }
                        break;
                    }
                    case "point":
                        // Four tokens with a numeric second token are read as a world point, as in
                        // point 0 1 2; anything else is an object name.
                        Host.mousePosition = toks.Length == 4 && float.TryParse(toks[1], NumberStyles.Float, Inv, out _)
                            ? ScreenPos(null, Vec(toks, 1)) : ScreenPos(Need(rest).transform);
                        break;
                    case "press": Host.SetMouseButton(0, true); break;
                    case "release": Host.SetMouseButton(0, false); break;
                    // key presses for exactly one frame; hold and let split the same press into
                    // two commands.
                    case "key": Host.SetKey(Key(toks[1]), true); Host.Frame(); Host.SetKey(Key(toks[1]), false); break;
                    case "hold": Host.SetKey(Key(toks[1]), true); break;
                    case "let": Host.SetKey(Key(toks[1]), false); break;
                    case "type": {
                        var t = Need(toks[1]).GetComponentInChildren<Text>();
                        if (t == null) throw new ArgumentException(toks[1] + " has no Text");
                        // The regex consumes the command, the first argument (quoted or not) and
                        // at most one whitespace character, so the rest of the line is kept
                        // verbatim: type Chat hello  world sets "hello  world".
                        var m = Regex.Match(line, "^\\S+\\s+(\"[^\"]*\"|\\S+)\\s?");
                        t.text = line.Substring(m.Length);
                        break;
                    }
                    case "move": {
                        // The last three tokens are the position and everything between them is
                        // the name, joined with single spaces: move Player 0 0.5 0 moves Player to
                        // (0, 0.5, 0).
                        var g = Need(string.Join(" ", toks.Skip(1).Take(toks.Length - 4)));
                        var p = Vec(toks, toks.Length - 3);
                        g.transform.position = p;
                        var rb = g.GetComponent<Rigidbody>();
                        if (rb) rb.position = p;
                        Host.Frame();
                        break;
                    }
                    case "show":
                        output.WriteLine("scene " + SceneManager.GetActiveScene().name);
                        if (rest.Length > 0) Show(Need(rest).transform, 0, output);
                        else foreach (var r in Host.Roots().Where(r => r.activeSelf)) Show(r.transform, 0, output);
                        break;
                    default: throw new ArgumentException("unknown command '" + toks[0] + "'");
                }
            } catch (Exception ex) when (ex is ArgumentException || ex is FormatException || ex is IndexOutOfRangeException || ex is OverflowException) {
                output.WriteLine("error: " + (ex is ArgumentException ? ex.Message : "bad arguments: " + line));
            } catch (Exception ex) {
                Debug.LogException(ex); // a handler's exception is logged, as the event system does
            }
        }

        // An active object by name (anywhere) or by a path of names separated by '/' (each part a child of the last).
        public static GameObject FindPath(string path) {
            // The first part may match any active object at any depth, searched from the roots in
            // pre-order; each later part must be an active direct child. The first candidate whose
            // whole path resolves wins, so Canvas/Send finds Send under an active Canvas.
            var parts = path.Trim('/').Split('/');
            foreach (var g in Host.Roots().SelectMany(r => All(r.transform)).Where(g => g.activeInHierarchy && g.name == parts[0])) {
                var t = g.transform;
                for (int i = 1; i < parts.Length && t != null; i++) {
                    Transform next = null;
                    for (int c = 0; c < t.childCount && next == null; c++)
                        if (t.GetChild(c).name == parts[i] && t.GetChild(c).gameObject.activeInHierarchy) next = t.GetChild(c);
                    t = next;
                }
                if (t != null) return t.gameObject;
            }
            return null;
        }

        /// <summary>
        /// Yields t and all its descendants in pre-order.
        /// </summary>
        static System.Collections.Generic.IEnumerable<GameObject> All(Transform t) =>
            new[] { t.gameObject }.Concat(Enumerable.Range(0, t.childCount).SelectMany(i => All(t.GetChild(i))));
        static GameObject Need(string name) => FindPath(name) ?? throw new ArgumentException("no active object named '" + name + "'");
        /// <summary>
        /// Key names are case-insensitive, so space and Space both give KeyCode.Space.
        /// </summary>
        static KeyCode Key(string k) => Enum.TryParse(k, true, out KeyCode c) ? c : throw new ArgumentException("unknown key '" + k + "'");
        static Vector3 Vec(string[] t, int i) => new Vector3(float.Parse(t[i], Inv), float.Parse(t[i + 1], Inv), float.Parse(t[i + 2], Inv));
        static string F(float f) => f.ToString("F2", Inv);

        // A UI object's position is already in screen pixels; a world point goes through Camera.main.
        static Vector3 ScreenPos(Transform t, Vector3 world = default) {
            if (t is RectTransform) return t.position;
            var cam = Camera.main;
            // Scenes must tag a camera MainCamera, as the scene builders do, or world positions
            // cannot be converted.
            if (cam == null) throw new ArgumentException("no main camera");
            return cam.WorldToScreenPoint(t != null ? t.position : world);
        }

        static void Show(Transform t, int depth, TextWriter o) {
            var g = t.gameObject;
            // Only activeSelf is checked here, because the recursion never descends into an
            // inactive object.
            if (!g.activeSelf) return;
            var p = t.position;
            var s = new string(' ', depth * 2) + g.name + " (" + F(p.x) + ", " + F(p.y) + ", " + F(p.z) + ")";
            var e = t.rotation.eulerAngles;
            // Rotation is printed only when the Euler angles are not all zero.
            if (e != Vector3.zero) s += " rot(" + F(e.x) + ", " + F(e.y) + ", " + F(e.z) + ")";
            var txt = g.GetComponent<Text>();
            if (txt && txt.enabled) s += " \"" + txt.text.Replace("\n", "\\n") + "\"";
            var btn = g.GetComponent<Button>();
            if (btn) s += btn.IsInteractable() ? " [interactable]" : " [not interactable]";
            var img = g.GetComponent<Image>();
            if (img && img.enabled) s += " color(" + F(img.color.r) + ", " + F(img.color.g) + ", " + F(img.color.b) + ", " + F(img.color.a) + ")";
            var r = g.GetComponent<Renderer>();
            var m = r ? r.sharedMaterial : null;
            if (m != null && m.IsKeywordEnabled("_EMISSION")) { var c = m.GetColor("_EmissionColor"); s += " emission(" + F(c.r) + ", " + F(c.g) + ", " + F(c.b) + ", " + F(c.a) + ")"; }
            if (t is RectTransform rt) {
                if (rt.localScale.x != 1) s += " scaleX=" + F(rt.localScale.x);
                // anchorMaxX appears only when anchorMax is off the centre (0.5, 0.5).
                if (rt.anchorMax != new Vector2(.5f, .5f)) s += " anchorMaxX=" + F(rt.anchorMax.x);
            }
            var sl = g.GetComponent<Slider>();
            if (sl) s += " value=" + F(sl.value);
            var cg = g.GetComponent<CanvasGroup>();
            if (cg && cg.alpha != 1) s += " alpha=" + F(cg.alpha);
            foreach (var a in g.GetComponents<AudioSource>())
                if (a.isPlaying && a.clip != null) s += " playing:" + a.clip.name;
            o.WriteLine(s);
            for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), depth + 1, o);
        }
    }
}
