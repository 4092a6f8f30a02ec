// Helpers the scene builders use to make objects by path and to put components on them, the way
// Unity's editor would have laid them out.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static class Build
    {
        // Finds or makes the object at the path (from the scene's roots, or from a parent).
        public static GameObject Go(string path) { return Go(null, path); }

        public static GameObject Go(GameObject parent, string path)
        {
            Transform t = parent == null ? null : parent.transform;
            foreach (string name in path.Split('/'))
            {
                Transform next = t == null ? RootNamed(name) : t.Find(name);
                if (next == null)
                {
                    GameObject g = new GameObject(name);
                    if (t != null) g.transform.SetParent(t, false);
                    if (t != null) g.layer = t.gameObject.layer;
                    next = g.transform;
                }
                t = next;
            }
            return t.gameObject;
        }

        static Transform RootNamed(string name)
        {
            if (Engine.buildingAsset) return null;
            foreach (GameObject g in Engine.roots) if (g.name == name) return g.transform;
            return null;
        }

        public static T Add<T>(this GameObject g) where T : Component
        {
            T c = g.GetComponent<T>();
            if (c != null && !(c is UITweener)) return c;
            c = g.AddComponent<T>();
            // Tweens rest until something plays them, as the scene leaves them.
            if (c is UITweener) (c as UITweener).enabled = false;
            return c;
        }

        public static T Add<T>(string path) where T : Component { return Go(path).Add<T>(); }

        public static GameObject Off(this GameObject g) { g.SetActive(false); return g; }

        public static GameObject At(this GameObject g, float x, float y, float z) { g.transform.localPosition = new Vector3(x, y, z); return g; }

        public static GameObject Layer(this GameObject g, int layer) { g.layer = layer; return g; }

        public static UILabel Label(GameObject parent, string path, string text = "")
        {
            UILabel l = Go(parent, path).Add<UILabel>();
            l.text = text;
            return l;
        }

        public static UISprite Sprite(GameObject parent, string path, string sprite = "")
        {
            UISprite s = Go(parent, path).Add<UISprite>();
            s.spriteName = sprite;
            return s;
        }

        // A UI object that takes taps: NGUI's box collider.
        public static BoxCollider Tappable(this GameObject g)
        {
            BoxCollider c = g.Add<BoxCollider>();
            c.isTrigger = true;
            c.size = new Vector3(100, 40, 1);
            return c;
        }

        // A button whose click calls method on target, as NGUI's inspector wires it.
        public static UIButton Button(GameObject g, MonoBehaviour target, string method, params object[] args)
        {
            g.Tappable();
            UIButton b = g.Add<UIButton>();
            if (target != null) b.onClick.Add(new EventDelegate(target, method) { parameters = args });
            return b;
        }

        // A tween that fades the object in when played forward and out when played back.
        public static TweenAlpha Fade(GameObject g, float duration = 0.2f, int group = 0)
        {
            TweenAlpha t = g.Add<TweenAlpha>();
            t.from = 0;
            t.to = 1;
            t.duration = duration;
            t.tweenGroup = group;
            return t;
        }

        // What plays a panel's tweens: toggles them, shows the panel first and hides it when faded out.
        public static UIPlayTween Toggler(GameObject g, GameObject target = null, int group = 0)
        {
            UIPlayTween p = g.Add<UIPlayTween>();
            p.tweenTarget = target;
            p.tweenGroup = group;
            p.trigger = UIPlayTween.Trigger.Manual;
            p.playDirection = 0;
            p.ifDisabledOnPlay = UIPlayTween.EnableCondition.EnableThenPlay;
            p.disableWhenFinished = UIPlayTween.DisableCondition.DisableAfterReverse;
            return p;
        }

        // Scene wiring of a button: a click toggles each target panel (shown ones fade out, hidden ones in).
        public static void Toggles(GameObject button, params GameObject[] targets)
        {
            foreach (GameObject t in targets)
            {
                UIPlayTween p = button.AddComponent<UIPlayTween>();
                p.tweenTarget = t;
                p.playDirection = 0;
                p.ifDisabledOnPlay = UIPlayTween.EnableCondition.EnableThenPlay;
                p.disableWhenFinished = UIPlayTween.DisableCondition.DisableAfterReverse;
                // A menu panel that has come up takes taps again.
                GUI_PnlColliders pc = t.GetComponent<GUI_PnlColliders>();
                if (pc != null) p.onFinished.Add(new EventDelegate(pc, "EnableColliders"));
            }
        }

        public static T Prefab<T>(string name, Func<GameObject, T> make)
        {
            bool was = Engine.buildingAsset;
            Engine.buildingAsset = true;
            try { return make(new GameObject(name)); }
            finally { Engine.buildingAsset = was; }
        }
    }
}
