// The start's input and screen: one command a line (what a finger, a button or the back key would do) and a
// text print of what the screen and the game show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Es.InkPainter;

/// <summary>
/// Turns one text line into an action on the running game and returns what to print; an empty
/// string means nothing to print, and any failure comes back as an "error:" line instead of an
/// exception.
/// </summary>
public static class Commands
{
    /// <summary>
    /// A drag is spread over this many frames, so `drag 100 0` sends ten steps of (10, 0), one per
    /// frame.
    /// </summary>
    public const int DragFrames = 10;
    /// <summary>
    /// Numbers are parsed and printed with the invariant culture, so "1.5" reads and prints with a
    /// dot whatever the machine's locale is.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    /// <summary>
    /// Splits on spaces and tabs and lowercases only the command word, so arguments keep their
    /// case. A missing argument (a[1] past the end) or bad number throws, and the catch turns it
    /// into "error: Type: message".
    /// </summary>
    public static string Execute(string line)
    {
        // A null line is treated as empty and yields "" like a blank one.
        var a = (line ?? "").Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return "";
        try
        {
            switch (a[0].ToLowerInvariant())
            {
                case "wait":
                    // `wait` with no number runs one second of frames.
                    Host.Run(a.Length > 1 ? F(a[1]) : 1f);
                    return "";
                case "drag":
                    // `drag dx` alone drags along x only, since dy defaults to 0.
                    return Drag(F(a[1]), a.Length > 2 ? F(a[2]) : 0f);
                case "click":
                    // The remaining words are rejoined so object names with spaces work, but runs
                    // of spaces collapse to one because empty entries were removed.
                    return Click(string.Join(" ", a.Skip(1)));
                case "press":
                    return Press(a[1]);
                case "back":
                    // After the key press one frame runs, so the game gets a frame in which to
                    // react before the next command.
                    Host.PressKey(KeyCode.Escape);
                    Host.Frame();
                    return "";
                case "show":
                    return Show();
                case "load":
                    // `load` with no number loads scene 0.
                    Host.LoadScene(a.Length > 1 ? int.Parse(a[1], Inv) : 0);
                    return "";
                case "prefs":
                    // Sets an integer preference and saves it at once; both the key and the value
                    // are required.
                    PlayerPrefs.SetInt(a[1], int.Parse(a[2], Inv));
                    PlayerPrefs.Save();
                    return "";
                default:
                    return "unknown command: " + a[0];
            }
        }
        catch (Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            // Exceptions from Press's reflective Invoke arrive wrapped in
            // TargetInvocationException; the loop above unwraps them so the called method's own
            // error is reported.
            return "error: " + e.GetType().Name + ": " + e.Message;
        }
    }

    /// <summary>
    /// Throws FormatException on text that is not a number; Execute reports it as an error line.
    /// </summary>
    static float F(string s) { return float.Parse(s, Inv); }

    /// <summary>A finger moving over what lies under it: the open list's dragger, else the touch surface.</summary>
    static string Drag(float dx, float dy)
    {
        // The target is chosen in order: the foot-mark list's dragger while that list is active,
        // then the skin list's background, then the first active object named Touch.
        GameObject target = null;
        var ui = UIManager.Instance;
        if (ui != null && ui.uiFootMark != null && ui.uiFootMark.gameObject.activeInHierarchy) target = ui.uiFootMark.dragger.gameObject;
        else if (ui != null && ui.uiSkin != null && ui.uiSkin.gameObject.activeInHierarchy) target = ui.uiSkin.bg.gameObject;
        else target = Find("Touch");
        if (target == null) return "no touch surface";
        // Example: `drag 50 -20` sends (5, -2) on each of the ten frames.
        var step = new Vector2(dx / DragFrames, dy / DragFrames);
        // Stops early when the game has quit mid-drag.
        for (int i = 0; i < DragFrames && !Host.Quit; i++)
        {
            // Checked every frame because a frame can destroy the target; a destroyed Unity object
            // compares equal to null.
            if (target != null) target.SendMessage("OnDrag", step, SendMessageOptions.DontRequireReceiver);
            Host.Frame();
        }
        // The end of the drag is sent only to targets that carry a UIEventListener.
        if (target != null && target.GetComponent<UIEventListener>() != null)
            target.SendMessage("OnDragEnd", null, SendMessageOptions.DontRequireReceiver);
        return "";
    }

    static GameObject Find(string name)
    {
        // Returns the first active object with exactly that name; among duplicates the order of
        // Host.AllObjects decides.
        return Host.AllObjects.FirstOrDefault(go => go != null && go.activeInHierarchy && go.name == name);
    }

    static string Click(string name)
    {
        var go = Find(name);
        if (go == null) return "no active object " + name;
        // No receiver is required, so `click` returns "" even when nothing on the object handles
        // OnClick.
        go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        return "";
    }

    /// <summary>Type.Method: the public method of the active component of that type (or of the active object of
    /// that name), as an NGUI button wired to it calls it.</summary>
    static string Press(string spec)
    {
        // The last dot splits owner from method: "UIMain.OnPlay" gives owner UIMain and method
        // OnPlay. No dot, or a leading dot, is rejected; a trailing dot leaves an empty method
        // name that matches nothing.
        int dot = spec.LastIndexOf('.');
        if (dot <= 0) return "use press Type.Method";
        string owner = spec.Substring(0, dot), method = spec.Substring(dot + 1);
        foreach (var go in Host.AllObjects.Where(g => g != null && g.activeInHierarchy))
            foreach (var c in go.GetComponents<MonoBehaviour>())
            {
                // A component matches by its type name or by its object's name; disabled
                // components are skipped.
                if (c == null || !c.enabled || (c.GetType().Name != owner && go.name != owner)) continue;
                // Takes the first public instance method with that name that reflection returns,
                // so among overloads the parameter list is not chosen.
                var m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(x => x.Name == method);
                if (m == null) continue;
                // Each parameter gets its declared default, else zero for value types (an int gets
                // 0), else null.
                var args = m.GetParameters().Select(p => p.HasDefaultValue ? p.DefaultValue
                    : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
                var r = m.Invoke(c, args);
                // Non-void methods print their result, for example "-> True".
                return m.ReturnType == typeof(void) ? "" : "-> " + r;
            }
        return "no active " + owner + " with " + method;
    }

    // ---- show ---------------------------------------------------------------------------------------------

    static int sErrors;

    public static string Show()
    {
        // If the error list has shrunk below the cursor, printing starts again from its first
        // entry.
        if (sErrors > Host.Errors.Count) sErrors = 0;
        var sb = new StringBuilder();
        // Prints time to two decimals and adds the time scale only when it is not 1.
        sb.AppendLine("time: " + Time.time.ToString("0.00", Inv) + " s" + (Time.timeScale == 1f ? "" : " (timeScale " + N(Time.timeScale) + ")"));
        var ui = UIManager.Instance;
        if (ui != null)
        {
            var screens = new List<GameObject>();
            // Each public instance field of UIManager that holds an active GameObject, or a live
            // component on an active object, counts as a shown screen.
            foreach (var f in typeof(UIManager).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                var v = f.GetValue(ui);
                var go = v is Component c && c != null ? c.gameObject : v as GameObject;
                if (go != null && go.activeInHierarchy) screens.Add(go);
            }
            sb.AppendLine("screens: " + (screens.Count > 0 ? string.Join(", ", screens.Select(s => s.name)) : "none"));
            foreach (var s in screens)
            {
                var parts = new List<string>();
                // Lists children and grandchildren as "child" and "child/grandchild".
                Parts(s.transform, "", 2, parts);
                if (parts.Count > 0) sb.AppendLine(s.name + " shows: " + string.Join(", ", parts));
            }
        }
        // Walks a list copy of all objects and prints a line for each label with text, sprite,
        // texture and progress bar on an active object.
        foreach (var go in Host.AllObjects.ToList())
        {
            if (go == null || !go.activeInHierarchy) continue;
            var label = go.GetComponent<UILabel>();
            // Newlines in the label become spaces so each label stays on one output line.
            if (label != null && !string.IsNullOrEmpty(label.text)) sb.AppendLine("label " + Path(go) + ": " + label.text.Replace("\n", " ") + Tint(label.color));
            var sprite = go.GetComponent<UISprite>();
            if (sprite != null)
                sb.AppendLine("sprite " + Path(go) + ":" + (string.IsNullOrEmpty(sprite.spriteName) ? "" : " " + sprite.spriteName)
                    + " fill " + N(sprite.fillAmount) + Tint(sprite.color));
            var tex = go.GetComponent<UITexture>();
            if (tex != null) sb.AppendLine("texture " + Path(go) + ": fill " + N(tex.fillAmount) + Tint(tex.color));
            var bar = go.GetComponent<UIProgressBar>();
            if (bar != null) sb.AppendLine("bar " + Path(go) + ": " + N(bar.value));
        }
        // Try appends a parenthesized error instead of letting one failing section end the whole
        // print.
        Try(sb, GameLines);
        Try(sb, () =>
        {
            var demo = DemoManager.Instance;
            if (demo == null) return null;
            var e = demo.transform.eulerAngles;
            // Euler angles are folded into -180..180, so a tilt of 350 prints as -10.
            return "bonus: " + demo.juice + " juiced, " + (demo.isPlaying ? "playing" : "not playing") + ", tilt x " + N(Signed(e.x)) + ", z " + N(Signed(e.z));
        });
        for (; sErrors < Host.Errors.Count; sErrors++) sb.AppendLine("error: " + Host.Errors[sErrors]);
        // Phone calls are printed once and then cleared, so the next show lists only new ones.
        foreach (var call in AndroidPhone.Calls) sb.AppendLine("phone: " + call);
        AndroidPhone.Calls.Clear();
        // TrimEnd drops the final line break left by AppendLine.
        return sb.ToString().TrimEnd();
    }

    /// <summary>The active plain objects (buttons, panels, markers) of a screen, two levels deep.</summary>
    static void Parts(Transform t, string prefix, int depth, List<string> parts)
    {
        for (int i = 0; i < t.childCount; i++)
        {
            var child = t.GetChild(i);
            // Skips objects switched off themselves, and widgets and progress bars, which the
            // per-object lines in Show already print.
            if (!child.gameObject.activeSelf || child.GetComponent<UIWidget>() != null || child.GetComponent<UIProgressBar>() != null) continue;
            parts.Add(prefix + child.name);
            // With depth 2, recursion reaches grandchildren and stops there.
            if (depth > 1) Parts(child, prefix + child.name + "/", depth - 1, parts);
        }
    }

    static string GameLines()
    {
        var game = GameManager.Instance;
        var prefs = PrefsManager.Instance;
        // Returning null makes Try add nothing outside the game scenes.
        if (game == null || prefs == null) return null;
        var sb = new StringBuilder();
        var set = prefs.curLevelSet;
        var player = game.player;
        // The level is printed 1-based: currentLevel 0 shows "Lv.1". A set of type 1 is marked
        // flipped, and its award step is shown only when it is above 0.
        sb.AppendLine("level: Lv." + (prefs.currentLevel + 1) + " (set " + set.id + ": " + string.Join(",", set.levels)
            + (set.type == 1 ? ", flipped" : "") + (set.award > 0 ? ", award on step " + set.award : "") + ")");
        string shown = "";
        // curLevel can throw; the level name is then left out.
        try { shown = ", on " + game.curLevel.name; } catch (Exception) { }
        sb.AppendLine("step: " + (game.curStep + 1) + "/" + set.levelCount + " (level " + game.curLevelID + shown + ")");
        var p = player.transform.position;
        sb.AppendLine("player: " + player.state + " at " + V(p) + " speed " + N(player.rigidbody.velocity.magnitude));
        sb.AppendLine("juice: " + player.remainJuice + "ml (cup " + N(player.fillJuice) + (player.canPaint ? "" : ", cannot paint") + ")");
        sb.AppendLine("total juice: " + prefs.totalJuice + "ml (milestone " + prefs.currentMile + ")");
        // Indices whose unlock flag is true, for example "0,2,5".
        var unlocked = Enumerable.Range(0, prefs.fruitUnlock.Length).Where(i => prefs.fruitUnlock[i]);
        sb.AppendLine("fruit: " + prefs.fruit + " " + prefs.curFruit.name + " (unlocked " + string.Join(",", unlocked)
            + (prefs.curLimitFruit.Count > 0 ? "; trial " + string.Join(",", prefs.curLimitFruit) : "") + ")");
        sb.AppendLine("prefs: day " + prefs.day + ", free continues " + prefs.freeContinue + ", deaths " + prefs.deadCount);
        var flip = game.cam.GetComponent<FlipCamera>();
        // Reads the camera's private isEnabled flag by reflection; without a FlipCamera it counts
        // as not mirrored, and an error reading the field is reported through Try.
        var mirrored = flip != null && (bool)(typeof(FlipCamera).GetField("isEnabled", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(flip));
        sb.AppendLine("camera: at " + V(game.cam.transform.position) + (mirrored ? ", mirrored" : ""));
        var e = game.stage.eulerAngles;
        sb.AppendLine("tilt: x " + N(Signed(e.x)) + ", z " + N(Signed(e.z)));
        Transform level = null;
        // curLevel can throw, leaving level null and skipping the level lines.
        try { level = game.curLevel; } catch (Exception) { }
        if (level != null)
        {
            // The floor is the first paint canvas tagged Stage; other canvases are listed after it
            // only when they hold paint.
            var floor = level.GetComponentsInChildren<InkCanvas>().FirstOrDefault(c => c.gameObject.CompareTag("Stage"));
            if (floor != null) sb.AppendLine("paint: " + Pct(floor) + " of the floor" + Skin(floor) + string.Concat(level.GetComponentsInChildren<InkCanvas>()
                .Where(c => c != floor && c.PaintedCount > 0).Select(c => ", " + Pct(c) + " of " + c.name)));
            foreach (var iv in level.GetComponentsInChildren<Interver>())
                if (iv.gameObject.activeInHierarchy) sb.AppendLine("goal: cannon " + Offset(iv.transform.position - p));
            foreach (var j in level.GetComponentsInChildren<Juicer>())
                if (j.gameObject.activeInHierarchy) sb.AppendLine("goal: juicer " + Offset(j.transform.position - p));
            // For each animator, picks the first name in States that its layer-0 state matches;
            // animators in none of them, or inactive ones, are left out.
            var anims = level.GetComponentsInChildren<Animator>().Select(an => new { an, st = States.FirstOrDefault(st => an.GetCurrentAnimatorStateInfo(0).IsName(st)) })
                .Where(x => x.st != null && x.an.gameObject.activeInHierarchy).Select(x => x.an.name + " " + x.st).ToList();
            if (anims.Count > 0) sb.AppendLine("animations: " + string.Join(", ", anims));
        }
        var audio = AudioManager.Instance;
        if (audio != null)
        {
            // Only the AudioManager's own sources that are playing, unmuted and have a clip are
            // listed, by the clip name after its last slash.
            var sounds = audio.GetComponents<AudioSource>().Where(a => a.isPlaying && !a.mute && a.clip != null).Select(a => Last(a.clip.name) + (a.loop ? " (loop)" : "")).ToList();
            if (sounds.Count > 0) sb.AppendLine("sound: " + string.Join(", ", sounds));
        }
        return sb.ToString().TrimEnd();
    }

    /// <summary>
    /// Order matters: Animations takes the first name that matches.
    /// </summary>
    static readonly string[] States = { "Play", "Up_Open", "Down_Open", "Open", "Down", "Up", "Idle", "Default" };
    /// <summary>
    /// With no slash LastIndexOf gives -1, so the whole string is returned.
    /// </summary>
    static string Last(string path) { return path.Substring(path.LastIndexOf('/') + 1); }

    /// <summary>
    /// A painted share of 0.1234 prints as "12.3%".
    /// </summary>
    static string Pct(InkCanvas c) { return (c.PaintedShare * 100f).ToString("0.0", Inv) + "%"; }

    static string Skin(InkCanvas floor)
    {
        var r = floor.GetComponent<Renderer>();
        // Drops the " (Instance)" suffix Unity adds to an instanced material's name, so the
        // printed name is the one set in Scenes.Mat.
        return r == null || r.material == null ? "" : " (skin " + r.material.name.Replace(" (Instance)", "") + ")";
    }

    static void Try(StringBuilder sb, Func<string> f)
    {
        try
        {
            var s = f();
            if (!string.IsNullOrEmpty(s)) sb.AppendLine(s);
        }
        catch (Exception e) { sb.AppendLine("(" + e.GetType().Name + ": " + e.Message + ")"); }
    }

    static string Path(GameObject go)
    {
        var names = new List<string>();
        // Climbs parents until an object with UIManager, which is excluded, so UI paths start
        // below the root; objects outside the UI get their full path from the scene root.
        for (var t = go.transform; t != null && t.GetComponent<UIManager>() == null; t = t.parent) names.Insert(0, t.name);
        return string.Join("/", names);
    }

    static string Tint(Color c)
    {
        // Opaque white within 0.999 per channel prints no tint.
        if (c.r >= 0.999f && c.g >= 0.999f && c.b >= 0.999f && c.a >= 0.999f) return "";
        // Example: (1, 0.5, 0, 0.5) prints " #FF8000 alpha 0.5", since 0.5 * 255 = 127.5 rounds to
        // 128, which is 80 in hex.
        return " #" + B(c.r) + B(c.g) + B(c.b) + (c.a < 0.999f ? " alpha " + N(c.a) : "");
    }

    /// <summary>
    /// Clamps to 0..1, scales to 0..255 and prints two uppercase hex digits.
    /// </summary>
    static string B(float v) { return Mathf.RoundToInt(Mathf.Clamp01(v) * 255f).ToString("X2"); }
    /// <summary>
    /// Up to two decimals with trailing zeros dropped: 2 prints "2", 1.456 prints "1.46".
    /// </summary>
    static string N(float v) { return v.ToString("0.##", Inv); }
    static string V(Vector3 v) { return "(" + N(v.x) + ", " + N(v.y) + ", " + N(v.z) + ")"; }
    /// <summary>
    /// Folds an angle into -180..180: 350 becomes -10, -270 becomes 90, and 90 stays 90.
    /// </summary>
    static float Signed(float a) { a %= 360f; return a > 180f ? a - 360f : a < -180f ? a + 360f : a; }
    /// <summary>
    /// Reports only x and z, the floor-plane offset.
    /// </summary>
    static string Offset(Vector3 d) { return "dx " + N(d.x) + ", dz " + N(d.z) + " from the ball"; }
}
