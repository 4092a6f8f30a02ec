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
        var go0 = UnityEngine.GameObject.Find("AdColonyManager");
        var str0 = "WaitAndSetLabels";
        var i0 = 0;
        go0.SendMessage(str0, i0);
        this.scrollView = (UIScrollView)this.objToAutoScroll.GetComponent(typeof(UIScrollView));
        this.StartCoroutine(this.AtEnableCoroutine());
    }

    public virtual System.Collections.IEnumerator AtEnableCoroutine()
    {
        // Waits until the end of the frame so the list contents are laid out before the position
        // is reset.
        yield return new UnityEngine.WaitForEndOfFrame();
        this.scrollView.ResetPosition();
        var b0 = true;
        var b1 = false;
        var b2 = true;
        this.scrollView.RestrictWithinBounds(b0, b1, b2);
        this.countTimeout = true;
        this.scrollView.UpdatePosition();
        // Two frames later the position is reset again, after the restrict and update above have
        // run.
        yield return null;
        yield return null;
        this.scrollView.ResetPosition();
        yield break;
    }

    public virtual void AvoidBug()
    {
        if (this.objToAutoScroll.activeSelf)
        {
            var f0 = RealTime.deltaTime;
            this.scrollView.Scroll(f0);
        }
    }

    public virtual void Update()
    {
        // A timeout of zero or less turns auto-scrolling off entirely.
        if (this.timeout > 0)
        {
            if (this.countTimeout)
            {
                var f0 = RealTime.deltaTime;
                this.timeCounter += f0;
            }
            // Scrolling starts once the counter reaches the timeout; for example, a timeout of 2
            // means about two seconds after enabling or release.
            if (!(this.timeCounter < this.timeout))
            {
                var f1 = RealTime.deltaTime;
                var f2 = f1 * this.speed;
                this.scrollView.Scroll(f2);
                var b0 = true;
                var b1 = false;
                var b2 = true;
                // Reaching the bounds restarts the counter and stops counting, so scrolling halts
                // until the next release.
                if (this.scrollView.RestrictWithinBounds(b0, b1, b2))
                {
                    var i0 = 0;
                    this.timeCounter = i0;
                    this.countTimeout = false;
                }
            }
        }
    }

    public virtual void OnPress(bool pressed)
    {
        // A touch stops scrolling and clears the counter; release starts the wait again from zero.
        if (pressed)
        {
            var i0 = 0;
            this.timeCounter = i0;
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
