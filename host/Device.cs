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
    public class Device
    {
        public static Device Start(Settings s)
        {
            Screen.width = s.width;
            Screen.height = s.height;
            SecuredPlayerPrefs.path = s.save;
            UnityEngine.Random.seed = s.seed;
            Debug.output = s.verbose ? Console.Error : TextWriter.Null;
            Engine.scenes[0] = SplashScene.Build;
            Engine.scenes[1] = () => MainScene.Build(s);
            Engine.LoadLevel(0);
            Device d = new Device();
            for (int i = 0; i < 500 && Application.loadedLevel != 1; i++) Engine.Frame();
            Engine.Run(1f);
            d.ReportErrors(Console.Out);
            return d;
        }

        int errorsShown;

        void ReportErrors(TextWriter o)
        {
            for (; errorsShown < Engine.errors.Count; errorsShown++) o.WriteLine("error: " + Engine.errors[errorsShown].Split('\n')[0]);
        }

        public bool Command(string line, TextWriter o)
        {
            string[] p = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (p.Length == 0) return true;
            string arg = p.Length > 1 ? p[1].Trim() : "";
            switch (p[0])
            {
                case "click": Click(arg, o); break;
                case "wait": Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
                case "back": Back(o); break;
                case "show": Show(o); break;
                case "quit": return false;
                default: o.WriteLine("unknown command: " + p[0]); break;
            }
            ReportErrors(o);
            if (Application.quitRequested) return false;
            o.Flush();
            return true;
        }

        public void Quit()
        {
            SecuredPlayerPrefs.Save();
        }

        public static string PathOf(GameObject g)
        {
            string path = g.name;
            for (Transform t = g.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
            return path;
        }

        // An object by its name, or by its path from its root when names repeat.
        public static GameObject FindUI(string name, TextWriter o)
        {
            List<GameObject> found = Engine.AllSceneObjects()
                .Where(g => g.activeInHierarchy && (g.name == name || PathOf(g) == name || PathOf(g).EndsWith("/" + name))).ToList();
            if (found.Count > 1) found = found.Where(g => g.collider != null && g.collider.enabled).ToList();
            if (found.Count == 1) return found[0];
            if (found.Count > 1)
                o.WriteLine("several objects are named " + name + ": " + string.Join(", ", found.Select(PathOf)));
            return null;
        }

        void Click(string name, TextWriter o)
        {
            GameObject g = FindUI(name, o);
            if (g == null || g.collider == null || !g.collider.enabled)
            {
                o.WriteLine("nothing took the tap: " + name);
                return;
            }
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
            GameObject m = GameObject.Find("ChartBoostManager");
            if (m != null) m.SendMessage("BackKey", SendMessageOptions.DontRequireReceiver);
            Engine.Frame();
        }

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
            foreach (GameObject g in Engine.AllSceneObjects())
            {
                UILabel l = g.GetComponent<UILabel>();
                if (l != null && l.text != "" && Visible(g)) o.WriteLine(PathOf(g) + ": " + l.text.Replace("\n", " | "));
            }
            o.WriteLine("menu state: " + GUI_Control.menuState);
            // The run's state a player sees besides the labels: the banner's icons and the bars.
            GUI_Control gc = GameObject.Find("GUI_Control")?.GetComponent<GUI_Control>();
            if (gc == null) return;
            if (Visible(gc.wavePanel))
            {
                Gameplay g = GameObject.Find("_GamePlay").GetComponent<Gameplay>();
                List<string> icons = gc.enemyWaveIcons.Where(i => i.activeInHierarchy).Select(i => i.GetComponent<UISprite>().spriteName).ToList();
                o.WriteLine("wave banner: wave " + g.wave + (icons.Count > 0 ? " (" + string.Join(", ", icons) + ")" : ""));
            }
            if (Visible(gc.healthBarComplete))
                o.WriteLine("health: " + gc.healthBarComplete.transform.Find("Foreground").GetComponent<UISprite>().fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
            if (Visible(gc.continueProgress))
                o.WriteLine("continue countdown: " + gc.continueProgress.GetComponent<UISprite>().fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
        }
    }
}
