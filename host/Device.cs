// The device the game runs on: screen, touch, back key, and the renderer's part of telling what
// the screen shows. Commands come one a line; answers go to the writer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Drives the game one frame at a time from text commands. It keeps its own list of fingers,
    /// which is copied into Input before each frame and aged after it, and it writes its answers
    /// and any new engine errors to the writer it is given. Get an instance from Start, which
    /// installs those frame hooks.
    /// </summary>
    public class Device
    {
        /// <summary>
        /// The order matters: screen size, save path, seed and log output are set before level 0
        /// loads, so the splash scene's code already sees them.
        /// </summary>
        public static Device Start(Settings s)
        {
            Screen.width = s.width;
            Screen.height = s.height;
            SecuredPlayerPrefs.path = s.save;
            // The seed comes from the settings, so two runs given the same seed start from the
            // same random sequence.
            UnityEngine.Random.seed = s.seed;
            Debug.output = s.verbose ? Console.Error : TextWriter.Null;
            Engine.scenes[0] = SplashScene.Build;
            // The lambda captures the settings, so the main scene is built with them whenever
            // level 1 loads later.
            Engine.scenes[1] = () => MainScene.Build(s);
            Engine.LoadLevel(0);
            Device d = new Device();
            // The hooks are installed before the first Engine.Frame, so every frame, including the
            // splash frames, sees the finger list, which is empty at first.
            Engine.beforeFrame = d.FeedTouches;
            Engine.afterFrame = d.AgeTouches;
            // The splash screen shows first; the device tells which image it shows.
            string splash = null;
            // Runs at most 500 frames, stopping as soon as level 1 is loaded, and keeps the
            // texture name last seen while level 0 is shown. If no textured UITexture ever
            // appears, splash stays null and the line prints as "splash: ". If level 1 has not
            // loaded after 500 frames, startup goes on anyway.
            for (int i = 0; i < 500 && Application.loadedLevel != 1; i++)
            {
                UITexture t = Application.loadedLevel == 0 ? UnityEngine.Object.FindObjectOfType<UITexture>() : null;
                if (t != null && t.mainTexture != null) splash = t.mainTexture.name;
                Engine.Frame();
            }
            Console.WriteLine("splash: " + splash);
            Engine.Run(1f);
            // Errors raised during startup are written before the first command; errorsShown moves
            // past them so they are not written again.
            d.ReportErrors(Console.Out);
            return d;
        }

        /// <summary>
        /// How many entries of Engine.errors have already been written; ReportErrors writes only
        /// the ones after this index.
        /// </summary>
        int errorsShown;

        // The fingers on the screen: id, position and this frame's phase, as a device reports them,
        // and the number a finger command names it by (-1 for a touch or drag).
        class Finger { public int id, name; public Vector2 pos, delta; public TouchPhase phase; }
        /// <summary>
        /// The device's own record of touches. FeedTouches reads it before each frame and
        /// AgeTouches changes it after each frame.
        /// </summary>
        readonly List<Finger> fingers = new List<Finger>();

        void FeedTouches()
        {
            // A fresh Touch list is built every frame with tapCount 1. A finger marked Ended is
            // still included in this frame, so the game sees the lift before AgeTouches drops it.
            Input.touches = fingers.Select(f => new Touch { fingerId = f.id, position = f.pos, deltaPosition = f.delta, phase = f.phase, tapCount = 1 }).ToList();
        }

        void AgeTouches()
        {
            // Ended fingers are removed first. Then Began and Moved become Stationary with zero
            // delta, so a press or a move is visible for exactly one frame. A finger put down and
            // left alone reads Began on its first frame and Stationary on every frame after that.
            fingers.RemoveAll(f => f.phase == TouchPhase.Ended);
            foreach (Finger f in fingers)
                if (f.phase == TouchPhase.Began || f.phase == TouchPhase.Moved) { f.phase = TouchPhase.Stationary; f.delta = Vector2.zero; }
        }

        // A finger that comes down gets the lowest id no finger on the screen holds, as a touch
        // screen gives it.
        Finger Down(int name, Vector2 at)
        {
            // Finds the lowest free id: with ids 0 and 2 held, the new finger gets 1.
            int id = 0;
            while (fingers.Any(x => x.id == id)) id++;
            Finger f = new Finger { id = id, name = name, pos = at, phase = TouchPhase.Began };
            fingers.Add(f);
            UICamera.hoveredObject = null;
            return f;
        }

        static void Move(Finger f, Vector2 to)
        {
            // Delta is the step from the last position. A finger moved in the same frame it came
            // down keeps Began, so the game still sees the press, with that delta.
            f.delta = to - f.pos;
            f.pos = to;
            if (f.phase != TouchPhase.Began) f.phase = TouchPhase.Moved;
        }

        /// <summary>
        /// Parses with the invariant culture, so "1.5" reads the same on any machine; text that is
        /// not a number throws out of Command.
        /// </summary>
        static float F(string v) { return float.Parse(v, CultureInfo.InvariantCulture); }

        // touch X Y [SECONDS]: a finger down on the screen (pixels, origin bottom left), held, then lifted.
        // drag SECONDS X1 Y1 X2 Y2 [...]: a finger down at the first point, moved through the others, lifted.
        void Drag(string[] a, bool drag)
        {
            // For drag, the first argument is the duration. For touch, it is the optional third
            // argument: "touch 100 200 0.5" holds for 0.5 s, and "touch 100 200" gives 0 s, which
            // is one frame down and one frame up.
            float seconds = drag ? F(a[0]) : a.Length > 2 ? F(a[2]) : 0;
            List<Vector2> pts = new List<Vector2>();
            // For touch, the bound of 2 reads only a[0] and a[1]. For drag, coordinate pairs are
            // read from index 1 on and a trailing odd value is ignored, so "drag 1 0 0 10 10"
            // gives (0,0) and (10,10). With no full pair, pts[0] throws.
            for (int i = drag ? 1 : 0; i + 1 < (drag ? a.Length : 2); i += 2) pts.Add(new Vector2(F(a[i]), F(a[i + 1])));
            Finger f = Down(-1, pts[0]);
            Engine.Frame();
            // The number of in-between frames is the duration divided by the frame time, rounded,
            // so a duration of 0 goes straight from down to up.
            int frames = Mathf.RoundToInt(seconds / Time.frameTime);
            for (int k = 1; k <= frames; k++)
            {
                if (pts.Count > 1)
                {
                    // Spreads the frames evenly over the segments. With 3 points and 4 frames, k=1
                    // gives t=0.5, halfway along segment 0, and k=4 gives t=2. The Min then keeps
                    // seg at 1 with a fraction of 1, which lands exactly on the last point instead
                    // of indexing past the list.
                    float t = (float)k / frames * (pts.Count - 1);
                    int seg = Mathf.Min((int)t, pts.Count - 2);
                    Move(f, pts[seg] + (pts[seg + 1] - pts[seg]) * (t - seg));
                }
                Engine.Frame();
            }
            // The lift needs one more frame so the game sees Ended; AgeTouches then removes the
            // finger.
            f.phase = TouchPhase.Ended;
            Engine.Frame();
        }

        // finger ID down X Y | finger ID move X Y | finger ID up: fingers that stay and move on their own.
        void FingerCommand(string[] a, TextWriter o)
        {
            // Fingers with a name are looked up by that name. The name >= 0 test means negative
            // names never match, so the -1 fingers of touch and drag can't be moved or lifted
            // here.
            int name = int.Parse(a[0]);
            Finger f = fingers.FirstOrDefault(x => x.name == name && name >= 0);
            // Down needs the name to be free, while move and up need it to be held. Any other
            // combination writes an error and runs no frame.
            if (a[1] == "down" && f == null) Down(name, new Vector2(F(a[2]), F(a[3])));
            else if (a[1] == "move" && f != null) Move(f, new Vector2(F(a[2]), F(a[3])));
            else if (a[1] == "up" && f != null) f.phase = TouchPhase.Ended;
            else { o.WriteLine("no such finger action: finger " + string.Join(" ", a)); return; }
            // Each finger action advances exactly one frame. A finger lifted with "up" is reported
            // as Ended in that frame and is gone after it.
            Engine.Frame();
        }

        void ReportErrors(TextWriter o)
        {
            // Only the first line of each error is written, so "msg\nstack" prints as "error:
            // msg".
            for (; errorsShown < Engine.errors.Count; errorsShown++) o.WriteLine("error: " + Engine.errors[errorsShown].Split('\n')[0]);
        }

        public bool Command(string line, TextWriter o)
        {
            // Splits into the command word and the rest at the first space, dropping empty
            // entries, so extra spaces are ignored. A blank line returns true and runs no frame.
            string[] p = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (p.Length == 0) return true;
            string arg = p.Length > 1 ? p[1].Trim() : "";
            switch (p[0])
            {
                case "click": Click(arg, o); break;
                // Runs game time for the given number of seconds, parsed with the invariant
                // culture.
                case "wait": Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
                case "back": Back(o); break;
                case "touch": Drag(arg.Split(' ', StringSplitOptions.RemoveEmptyEntries), false); break;
                case "drag": Drag(arg.Split(' ', StringSplitOptions.RemoveEmptyEntries), true); break;
                case "finger": FingerCommand(arg.Split(' ', StringSplitOptions.RemoveEmptyEntries), o); break;
                case "show": Show(o); break;
                // Returns false at once, before errors are reported or the writer is flushed.
                case "quit": return false;
                default: o.WriteLine("unknown command: " + p[0]); break;
            }
            // After every command, new errors are written. The result turns false if the game
            // asked to quit; otherwise the writer is flushed, so each command's answers are out
            // before the next line is read.
            ReportErrors(o);
            if (Application.quitRequested) return false;
            o.Flush();
            return true;
        }

        /// <summary>
        /// Saves the preferences through SecuredPlayerPrefs, whose path Start set from the
        /// settings.
        /// </summary>
        public void Quit()
        {
            SecuredPlayerPrefs.Save();
        }

        /// <summary>
        /// Builds "Root/Parent/Name" by walking up the parents to the root.
        /// </summary>
        public static string PathOf(GameObject g)
        {
            string path = g.name;
            for (Transform t = g.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
            return path;
        }

        // An object by its name, or by its path from its root when names repeat.
        public static GameObject FindUI(string name, TextWriter o)
        {
            // Only objects active in the hierarchy count. A name matches an object's own name, its
            // full path, or the end of its path after a slash, so "Panel/Btn_Ok" finds "UI
            // Root/Panel/Btn_Ok".
            List<GameObject> found = Engine.AllSceneObjects()
                .Where(g => g.activeInHierarchy && (g.name == name || PathOf(g) == name || PathOf(g).EndsWith("/" + name))).ToList();
            // Several matches are narrowed to those with an enabled collider. If none is left, the
            // result is null with no message; if more than one is left, their paths are listed.
            if (found.Count > 1) found = found.Where(g => g.collider != null && g.collider.enabled).ToList();
            if (found.Count == 1) return found[0];
            if (found.Count > 1)
                o.WriteLine("several objects are named " + name + ": " + string.Join(", ", found.Select(PathOf)));
            return null;
        }

        void Click(string name, TextWriter o)
        {
            GameObject g = FindUI(name, o);
            // A tap needs an enabled collider on the object found; otherwise it is reported and no
            // frame runs.
            if (g == null || g.collider == null || !g.collider.enabled)
            {
                o.WriteLine("nothing took the tap: " + name);
                return;
            }
            // Acts like a tap: the object is hovered and gets OnPress(true), one frame runs, then
            // OnPress(false) and OnClick are sent only if the object is still active, since the
            // press may have hidden it. A second frame lets the click take effect.
            UICamera.hoveredObject = g;
            g.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            Engine.Frame();
            if (g.activeInHierarchy) g.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            if (g.activeInHierarchy) g.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            UICamera.hoveredObject = null;
            Engine.Frame();
        }

        void Back(TextWriter o)
        {
            // The back key is sent as a "BackKey" message to the object of that name when it
            // exists; the frame runs either way.
            GameObject m = GameObject.Find("ChartBoostManager");
            if (m != null) m.SendMessage("BackKey", SendMessageOptions.DontRequireReceiver);
            Engine.Frame();
        }

        /// <summary>
        /// An object is hidden if it is inactive, if any UIPanel on it or above it has alpha at or
        /// below 0.01, or if its own UIWidget is disabled or has alpha at or below 0.01. An object
        /// with no widget counts as visible when active and under opaque panels.
        /// </summary>
        static bool Visible(GameObject g)
        {
            if (!g.activeInHierarchy) return false;
            for (Transform t = g.transform; t != null; t = t.parent)
            {
                UIPanel p = t.GetComponent<UIPanel>();
                if (p != null && p.alpha <= 0.01f) return false;
            }
            UIWidget w = g.GetComponent<UIWidget>();
            return w == null || (w.enabled && w.alpha > 0.01f);
        }

        public void Show(TextWriter o)
        {
            o.WriteLine("screen:");
            foreach (GameObject g in Engine.AllSceneObjects())
            {
                UILabel l = g.GetComponent<UILabel>();
                // Only labels with text are listed, and newlines become " | " so each label stays
                // on one line.
                if (l != null && l.text != "" && Visible(g)) o.WriteLine(PathOf(g) + ": " + l.text.Replace("\n", " | "));
            }
            o.WriteLine("menu state: " + GUI_Control.menuState);
            // The run's state a player sees besides the labels: the banner's icons and the bars.
            GUI_Control gc = GameObject.Find("GUI_Control")?.GetComponent<GUI_Control>();
            // When no object named GUI_Control carries that component, only the labels and the
            // menu state are written.
            if (gc == null) return;
            // The art in use: the UI atlas and a shared material's texture (the screen's tier).
            AtlasManager am = UnityEngine.Object.FindObjectOfType<AtlasManager>();
            if (am != null)
                o.WriteLine("art: UI atlas " + (am.ReferenceAtlas.replacement == null ? "none" : am.ReferenceAtlas.replacement.name)
                    + ", font " + (am.fontReferenceAtlases[0].replacement == null ? "none" : am.fontReferenceAtlases[0].replacement.name)
                    + ", coast texture " + (am.coastMat.mainTexture == null ? "none" : am.coastMat.mainTexture.name));
            // The exclamation marks that call for attention.
            List<string> marks = Engine.AllSceneObjects().Where(g => g.name.Contains("Exclamation") && Visible(g)).Select(g => g.transform.parent.name + "/" + g.name).ToList();
            if (marks.Count > 0) o.WriteLine("exclamation marks: " + string.Join(", ", marks));
            List<string> hands = Engine.AllSceneObjects().Where(g => g.name.StartsWith("Tut_Hand") && Visible(g)).Select(g => g.name).ToList();
            if (hands.Count > 0) o.WriteLine("hint hands: " + string.Join(", ", hands));
            // What is heard: the music track and its volume, whether sound effects are on, and the
            // ambience.
            AudioSource music = gc.musicManager.GetComponent<AudioSource>();
            // Volumes are written with two decimals in the invariant culture, for example "0.50".
            o.WriteLine("music: " + (music.clip == null ? "none" : music.clip.name) + (music.isPlaying ? " playing" : " stopped")
                + " at volume " + music.volume.ToString("0.00", CultureInfo.InvariantCulture) + (MusicManager.isOn ? ", music on" : ", music off")
                + (SoundManager.sfxMuted ? ", sound off" : ", sound on"));
            AudioSource ambience = gc.ambienceSource.GetComponent<AudioSource>();
            o.WriteLine("ambience: " + (ambience.isPlaying ? "playing" : "stopped") + " at volume " + ambience.volume.ToString("0.00", CultureInfo.InvariantCulture));
            if (Visible(gc.wavePanel))
            {
                Gameplay g = GameObject.Find("_GamePlay").GetComponent<Gameplay>();
                // The banner's icons are the sprite names of its active enemy wave icons.
                List<string> icons = gc.enemyWaveIcons.Where(i => i.activeInHierarchy).Select(i => i.GetComponent<UISprite>().spriteName).ToList();
                o.WriteLine("wave banner: wave " + g.wave + (icons.Count > 0 ? " (" + string.Join(", ", icons) + ")" : ""));
            }
            if (Gameplay.twoPlayerGame && Visible(gc.p2_healthBarComplete))
                o.WriteLine("player 2 health: " + gc.p2_healthBarComplete.transform.Find("Foreground").GetComponent<UISprite>().fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
            // The result is the texture name behind each player's win/lose background; a missing
            // texture writes nothing after the player number.
            if (Visible(gc.menuPanels[19]))
                o.WriteLine("duel result: player 1 " + gc.menuPanels[19].transform.Find("P1_WinLose/Background").GetComponent<UITexture>().mainTexture?.name
                    + ", player 2 " + gc.menuPanels[19].transform.Find("P2_WinLose/Background").GetComponent<UITexture>().mainTexture?.name);
            // Writes the size of each visible, textured UITexture under menuPanels[13].
            foreach (UITexture t in gc.menuPanels[13].GetComponentsInChildren<UITexture>(false).Where(t => t.mainTexture != null && Visible(t.gameObject)))
                o.WriteLine("news picture " + t.width + "x" + t.height);
            if (Visible(gc.healthBarComplete))
                o.WriteLine("health: " + gc.healthBarComplete.transform.Find("Foreground").GetComponent<UISprite>().fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
            if (Visible(gc.menuPanels[14]))
            {
                WeaponManager wm = GameObject.Find("WeaponManager").GetComponent<WeaponManager>();
                List<string> levels = new List<string>();
                // A weapon's level is the number of its Tick_ children colored
                // equippedButtonColor, so two green ticks print as "Laser 2".
                foreach (GUI_WpnButton b in gc.menuPanels[14].transform.Find("Levels").GetComponentsInChildren<GUI_WpnButton>(false))
                    levels.Add(b.wpn + " " + b.transform.Cast<Transform>().Count(k => k.name.StartsWith("Tick_") && k.GetComponent<UIWidget>().color == wm.equippedButtonColor));
                o.WriteLine("weapon levels: " + string.Join(", ", levels));
            }
            Cannon c = gc.playerCannonObj.GetComponent<Cannon>();
            if (Visible(gc.menuPanels[12]))
            {
                // World positions are turned into rounded screen pixels through the main camera,
                // in the same coordinates that touch and drag take.
                Vector3 t = Camera.main.WorldToScreenPoint(c.transform.position);
                o.WriteLine("turret at " + Mathf.RoundToInt(t.x) + " " + Mathf.RoundToInt(t.y) + " weapon " + c.wpnType);
                if (c.wpnSelector.activeInHierarchy)
                    foreach (GUI_WeaponSelector w in c.wpnSelector.GetComponentsInChildren<GUI_WeaponSelector>(false))
                    {
                        Vector3 p = Camera.main.WorldToScreenPoint(w.transform.position);
                        // A slot whose collider is disabled is marked as not bought.
                        o.WriteLine("picker slot " + w.name + " at " + Mathf.RoundToInt(p.x) + " " + Mathf.RoundToInt(p.y) + (w.collider.enabled ? "" : " (not bought)"));
                    }
            }
            if (Visible(c.bulletIconParent))
            {
                List<UISprite> icons = c.bulletIconParent.GetComponentsInChildren<UISprite>(false).ToList();
                // Icons with alpha above 0.5 count as loaded, so three bright icons out of five
                // print as "shells: 3/5".
                o.WriteLine("shells: " + icons.Count(i => i.color.a > 0.5f) + "/" + icons.Count);
            }
            foreach (Enemy e in Engine.all.OfType<Enemy>().Where(e => e.gameObject.activeInHierarchy && !e.destroyed))
            {
                Vector3 p = Camera.main.WorldToScreenPoint(e.transform.position);
                // The side is -1 when the ship has no collider. The player and the parked flag are
                // written only when the side is above 0.
                int side = e.myCollider == null ? -1 : e.myCollider.affiliation;
                // "0.##" drops trailing zeros: 1.5 prints as "1.5" and 2 prints as "2".
                o.WriteLine("ship " + e.name + " " + e.type + " at " + Mathf.RoundToInt(p.x) + " " + Mathf.RoundToInt(p.y)
                    + " health " + e.healthRemaining.ToString("0.##", CultureInfo.InvariantCulture) + "/" + e.health.ToString("0.##", CultureInfo.InvariantCulture)
                    + (side > 0 ? " of player " + side + (e.parked ? " parked" : "") : ""));
            }
            if (Visible(gc.tutorialHand))
            {
                // The tutorial hand is projected through NGUI_Camera rather than the main camera.
                Vector3 h = GameObject.Find("NGUI_Camera").GetComponent<Camera>().WorldToScreenPoint(gc.tutorialHand.transform.position);
                o.WriteLine("tutorial hand at " + Mathf.RoundToInt(h.x) + " " + Mathf.RoundToInt(h.y));
            }
            foreach (BossParts b in Engine.all.OfType<BossParts>().Where(b => b.gameObject.activeInHierarchy && !b.destroyed))
            {
                Vector3 p = Camera.main.WorldToScreenPoint(b.transform.position);
                o.WriteLine("boss part " + b.parentBoss.name + "/" + b.name + " at " + Mathf.RoundToInt(p.x) + " " + Mathf.RoundToInt(p.y));
            }
            foreach (EnemyWeaponInfo w in Engine.all.OfType<EnemyWeaponInfo>().Where(w => w.gameObject.activeInHierarchy && w.collider.enabled))
            {
                Vector3 p = Camera.main.WorldToScreenPoint(w.transform.position);
                o.WriteLine("shot " + w.type + " at " + Mathf.RoundToInt(p.x) + " " + Mathf.RoundToInt(p.y));
            }
            foreach (Crate k in Engine.all.OfType<Crate>().Where(k => k.gameObject.activeInHierarchy && k.transform.position.x < 19))
            {
                Vector3 p = Camera.main.WorldToScreenPoint(k.transform.position);
                o.WriteLine("crate " + k.type + (k.refillWpn != "" ? " " + k.refillWpn : "") + " at " + Mathf.RoundToInt(p.x) + " " + Mathf.RoundToInt(p.y));
            }
            if (Visible(gc.continueProgress))
                o.WriteLine("continue countdown: " + gc.continueProgress.GetComponent<UISprite>().fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
        }
    }
}
