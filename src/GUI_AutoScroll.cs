/*
 * Scrolls a UIScrollView by itself once a timer passes a set timeout, and starts over each time
 * the component is enabled. OnEnable resets the view after the frame ends and starts the timer.
 * Update then adds real time while counting and, after the timeout, scrolls at speed until the
 * view reaches its bounds, which clears and stops the timer. Pressing stops the count and
 * releasing resumes it.
 */
using System;

[Serializable]
public class GUI_AutoScroll : UnityEngine.MonoBehaviour
{
    public virtual void Awake()
    {
        this.scrollView = (UIScrollView)this.objToAutoScroll.GetComponent(typeof(UIScrollView));
    }

    public virtual void OnEnable()
    {
        UnityEngine.GameObject.Find("AdColonyManager").SendMessage("WaitAndSetLabels", 0);
        this.scrollView = (UIScrollView)this.objToAutoScroll.GetComponent(typeof(UIScrollView));
        this.StartCoroutine(this.AtEnableCoroutine());
    }

    public virtual System.Collections.IEnumerator AtEnableCoroutine()
    {
        // Waiting for the end of the frame lets the view lay out its contents before its position
        // is reset.
        yield return new UnityEngine.WaitForEndOfFrame();
        this.scrollView.ResetPosition();
        this.scrollView.RestrictWithinBounds(true, false, true);
        this.countTimeout = true;
        this.scrollView.UpdatePosition();
        yield return null;
        yield return null;
        this.scrollView.ResetPosition();
        yield break;
    }

    public virtual void AvoidBug()
    {
        if (this.objToAutoScroll.activeSelf)
        {
            this.scrollView.Scroll(RealTime.deltaTime);
        }
    }

    public virtual void Update()
    {
        // A timeout of zero or less turns auto-scrolling off completely.
        if (this.timeout > 0)
        {
            if (this.countTimeout)
            {
                this.timeCounter += RealTime.deltaTime;
            }
            if (!(this.timeCounter < this.timeout))
            {
                this.scrollView.Scroll(RealTime.deltaTime * this.speed);
                // A true result means the view was pulled back inside its bounds, so auto-scroll
                // stops until a release starts the count again.
                if (this.scrollView.RestrictWithinBounds(true, false, true))
                {
                    this.timeCounter = 0;
                    this.countTimeout = false;
                }
            }
        }
    }

    public virtual void OnPress(bool pressed)
    {
        if (pressed)
        {
            this.timeCounter = 0;
            this.countTimeout = false;
        }
        if (!pressed)
        {
            this.countTimeout = true;
        }
    }

    public virtual void Main()
    {
    }

    public UnityEngine.GameObject objToAutoScroll;
    public float timeout;
    public float speed;
    private bool countTimeout;
    private float timeCounter;
    private UIScrollView scrollView;
}
