// Stand-in for the NGUI 3.x UI library: widgets keep what the code writes into them, tweens play
// over time and call what they are set to call when they finish, buttons run their click delegates.
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;
    public object[] parameters;

    public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray())
            if (d.target != null) Engine.Message(d.target, d.methodName, d.parameters ?? new object[0]);
    }
}

public static class RealTime
{
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
    public static float time { get { return Time.realtimeSinceStartup; } }
}

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    public int depth;

    public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
    string mText = "";
    // Width of one character in pixels when the label lays out its text.
    public int charWidth = 10;

    public string text
    {
        get { return mText; }
        // Setting text recomputes width in this stub as the longest line times charWidth; for
        // example, "ab\ncde" at 10 gives 30. NGUI instead measures the font's glyphs, and changes
        // the size only when the label's overflow setting allows it.
        set { mText = value ?? ""; width = 0; foreach (string l in mText.Split('\n')) width = Math.Max(width, l.Length * charWidth); }
    }
}

public class UIAtlas : MonoBehaviour
{
    public UIAtlas replacement;
}

public class UIFont : MonoBehaviour
{
    public UIFont replacement;
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    public float fillAmount = 1f;
    public UIAtlas atlas;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
    public int depth;
}

public class UIRoot : MonoBehaviour
{
    public int activeHeight = 720;
}

public class UICamera : MonoBehaviour
{
    // The object under the finger that NGUI's camera delivers the touch to; null over the game world.
    public static GameObject hoveredObject;
}

public class UIButtonColor : MonoBehaviour
{
    public GameObject tweenTarget;
    public Color defaultColor = Color.white;
    public Color hover = Color.white;
    public Color pressed = Color.white;
    public Color disabledColor = Color.gray;
}

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public string normalSprite = "";

    public virtual void OnClick() { EventDelegate.Execute(onClick); }

    public void SetSprite(string sp)
    {
        UISprite s = (tweenTarget ?? gameObject).GetComponent<UISprite>();
        if (s != null) s.spriteName = sp;
    }

    /// <summary>
    /// This stub ignores immediate and sets the colour at once, where NGUI tweens the colour unless
    /// immediate is true.
    /// </summary>
    public void UpdateColor(bool shouldBeEnabled, bool immediate)
    {
        UIWidget w = (tweenTarget ?? gameObject).GetComponent<UIWidget>();
        if (w != null) w.color = shouldBeEnabled ? defaultColor : disabledColor;
    }
}

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public float duration = 1f;
    public float delay;
    public Style style = Style.Once;
    public int tweenGroup;
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    // Who waits for this play to end (a UIPlayTween), told once.
    internal List<Action> finishedOnce = new List<Action>();
    float factor;
    float amountPerDelta = 1f;
    float delayLeft;

    protected abstract void OnUpdate(float factor);

    public void Play(bool forward)
    {
        amountPerDelta = Math.Abs(amountPerDelta) * (forward ? 1 : -1);
        delayLeft = delay;
        enabled = true;
        Sample();
    }

    public void PlayForward() { Play(true); }

    public void ResetToBeginning()
    {
        factor = amountPerDelta < 0 ? 1f : 0f;
        Sample();
    }

    public float tweenFactor { get { return factor; } }

    void Sample() { OnUpdate(Mathf.Clamp01(factor)); }

    public virtual void Update()
    {
        float dt = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        if (delayLeft > 0) { delayLeft -= dt; return; }
        factor += (duration == 0 ? 1000f : dt / duration) * amountPerDelta;
        if (style == Style.Loop && factor > 1) factor -= 1;
        else if (style == Style.PingPong && (factor > 1 || factor < 0)) { factor = Mathf.Clamp01(factor); amountPerDelta = -amountPerDelta; }
        if (style == Style.Once && (factor > 1 || factor < 0))
        {
            factor = Mathf.Clamp01(factor);
            Sample();
            enabled = false;
            EventDelegate.Execute(onFinished);
            Action[] once = finishedOnce.ToArray();
            finishedOnce.Clear();
            foreach (Action a in once) a();
            return;
        }
        Sample();
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float f) { transform.localPosition = from + (to - from) * f; }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void OnUpdate(float f) { transform.localScale = from + (to - from) * f; }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    protected override void OnUpdate(float f)
    {
        float a = from + (to - from) * f;
        UIPanel p = GetComponent<UIPanel>();
        if (p != null) p.alpha = a;
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.alpha = a;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;

    protected override void OnUpdate(float f)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.color = Color.Lerp(from, to, f);
    }
}

public class UIPlayTween : MonoBehaviour
{
    public enum Trigger { OnClick, OnPress, Manual }
    public enum EnableCondition { DoNothing, EnableThenPlay }
    public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1 }

    public GameObject tweenTarget;
    public int tweenGroup;
    public Trigger trigger = Trigger.OnClick;
    // 1 forward, -1 reverse, 0 toggle.
    public int playDirection = 1;
    public bool resetOnPlay;
    public bool includeChildren;
    public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
    public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    int playing, generation;
    bool forward;

    public void OnClick() { if (trigger == Trigger.OnClick && enabled) Play(true); }

    public void Play(bool forward)
    {
        GameObject go = tweenTarget ?? gameObject;
        if (!go.activeInHierarchy)
        {
            if (ifDisabledOnPlay != EnableCondition.EnableThenPlay) return;
            go.SetActive(true);
            for (Transform p = go.transform.parent; p != null; p = p.parent) p.gameObject.SetActive(true);
        }
        UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();
        tweens = System.Array.FindAll(tweens, t => t.tweenGroup == tweenGroup);
        // Toggle: a tween that has moved away from its start plays back, one at its start plays forward.
        if (playDirection == 0) this.forward = tweens.Length == 0 || !(tweens[0].tweenFactor > 0);
        else this.forward = forward == (playDirection > 0);
        // Like NGUI, it hears from each tween when it ends, even while its own object is hidden.
        int gen = ++generation;
        playing = tweens.Length;
        foreach (UITweener t in tweens)
        {
            t.finishedOnce.Add(() => { if (gen == generation && --playing == 0) Finish(); });
            if (resetOnPlay) t.ResetToBeginning();
            t.Play(this.forward);
        }
        if (tweens.Length == 0) Finish();
    }

    void Finish()
    {
        GameObject go = tweenTarget ?? gameObject;
        if ((forward && disableWhenFinished == DisableCondition.DisableAfterForward)
            || (!forward && disableWhenFinished == DisableCondition.DisableAfterReverse))
            go.SetActive(false);
        EventDelegate.Execute(onFinished);
    }
}

public class UIScrollView : MonoBehaviour
{
    // How far the content scrolls (its height beyond the view), and how far it has scrolled.
    public float scrollRange = 200f;
    public float offset;

    void MoveTo(float to) { transform.localPosition += new Vector3(0, to - offset, 0); offset = to; }

    public void ResetPosition() { MoveTo(0); }

    // Pulls the content back inside its range; true when it had gone past it.
    public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
    {
        float clamped = Mathf.Clamp(offset, 0, scrollRange);
        if (clamped == offset) return false;
        if (vertical) MoveTo(clamped);
        return true;
    }

    /// <summary>
    /// The body is empty in this stub, unlike NGUI, which updates the scroll bars to match the
    /// content.
    /// </summary>
    public void UpdatePosition() { }

    public void Scroll(float delta) { MoveTo(offset + delta * 100f); }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
        go.name = prefab.name;
        go.transform.SetParentKeepLocal(parent.transform);
        go.layer = parent.layer;
        return go;
    }

}

public static class NGUIMath
{
    // The widgets' rectangles under the transform, in world units, from their positions and sizes.
    public static Bounds CalculateAbsoluteWidgetBounds(Transform t)
    {
        UIWidget[] ws = t.gameObject.GetComponentsInChildren<UIWidget>(false);
        if (ws.Length == 0) return new Bounds(t.position, Vector3.zero);
        Vector3 min = new Vector3(float.MaxValue, float.MaxValue, 0), max = new Vector3(float.MinValue, float.MinValue, 0);
        foreach (UIWidget w in ws)
        {
            Vector3 p = w.transform.position, s = w.transform.lossyScale;
            min = new Vector3(Math.Min(min.x, p.x - w.width * s.x / 2), Math.Min(min.y, p.y - w.height * s.y / 2), 0);
            max = new Vector3(Math.Max(max.x, p.x + w.width * s.x / 2), Math.Max(max.y, p.y + w.height * s.y / 2), 0);
        }
        return new Bounds((min + max) / 2, max - min);
    }
}
