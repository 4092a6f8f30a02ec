using System;

[Serializable]
public class GUI_BackBtn : UnityEngine.MonoBehaviour
{
    public virtual void Awake()
    {
        this.guiControlScript = (GUI_Control)this.GUI_controller.GetComponent(typeof(GUI_Control));
    }

    public virtual void MyBackWas()
    {
        this.myBackWas = GUI_Control.previousMenuState;
    }

    public virtual void EnablePreviousColliders()
    {
        ((GUI_PnlColliders)this.nextMenuPanel.GetComponent(typeof(GUI_PnlColliders))).EnableColliders();
        // For previous menu states 9, 16 or 8, panel 24's colliders are re-enabled as well.
        var b0 = this.myBackWas == 9;
        if (b0 || this.myBackWas == 16 || this.myBackWas == 8)
        {
            var go0 = this.guiControlScript.menuPanels[24];
            var go2 = go0.GetComponent(typeof(GUI_PnlColliders));
            var pnl0 = (GUI_PnlColliders)go2;
            pnl0.EnableColliders();
        }
    }

    public virtual void TweenBackground()
    {
        this.tweenBackground = true;
    }

    public virtual void DontTweenBackground()
    {
        this.tweenBackground = false;
    }

    /// <summary>
    /// Swaps the panels: the current menuState panel tweens out and the myBackWas panel tweens in,
    /// then the static states are updated to match.
    /// </summary>
    public virtual void PlayTweens()
    {
        var go0 = this.GUI_controller;
        var comp0 = go0.GetComponent(typeof(GUI_Control));
        var script0 = (GUI_Control)comp0;
        var i0 = GUI_Control.menuState;
        var i1 = this.myBackWas;
        var go1 = script0.menuPanels[i0];
        this.previousMenuPanel = go1;
        var go2 = script0.menuPanels[i1];
        this.nextMenuPanel = go2;
        // Going back to menu 1 does not activate that panel; instead it re-enables colliders on
        // panels 2, 17 and 18, and the next-panel tween is skipped further down.
        if (i1 == 1)
        {
            var go3 = script0.menuPanels[2];
            var comp1 = go3.GetComponent(typeof(GUI_PnlColliders));
            var script1 = (GUI_PnlColliders)comp1;
            script1.EnableColliders();
            var go4 = script0.menuPanels[17];
            var comp2 = go4.GetComponent(typeof(GUI_PnlColliders));
            var script2 = (GUI_PnlColliders)comp2;
            script2.EnableColliders();
            var go5 = script0.menuPanels[18];
            var comp3 = go5.GetComponent(typeof(GUI_PnlColliders));
            var script3 = (GUI_PnlColliders)comp3;
            script3.EnableColliders();
        }
        else
        {
            var go6 = this.nextMenuPanel;
            var b0 = true;
            go6.SetActive(b0);
        }
        // Returning to panel 24 reactivates its first collider and puts the panel back at local y
        // of 0.
        if (i1 == 24)
        {
            var go7 = script0.menuPanels[24];
            var comp4 = go7.GetComponent(typeof(GUI_PnlColliders));
            var script4 = (GUI_PnlColliders)comp4;
            var go8 = script4.collidersInPanel[0];
            var b1 = true;
            go8.SetActive(b1);
            var go9 = script0.menuPanels[24];
            var trans0 = go9.transform;
            var vec0 = trans0.localPosition;
            var i2 = 0;
            var f0 = i2;
            vec0.y = f0;
            var trans1 = go9.transform;
            trans1.localPosition = vec0;
        }
        var trans2 = this.previousMenuPanel.transform;
        var trans3 = trans2.parent;
        var go10 = trans3.gameObject;
        this.previousMenuContainer = go10;
        var trans4 = this.nextMenuPanel.transform;
        var trans5 = trans4.parent;
        var go11 = trans5.gameObject;
        this.nextMenuContainer = go11;
        var comp5 = this.previousMenuPanel.GetComponent(typeof(UIPlayTween));
        var scriptA = (UIPlayTween)comp5;
        var comp6 = this.nextMenuPanel.GetComponent(typeof(UIPlayTween));
        var scriptB = (UIPlayTween)comp6;
        var go12 = this.additionalPanelToTweenBack;
        if (go12 != null)
        {
            // The extra panel tweens when the previous menu matches either configured value, or
            // always when the first value is 0.
            var cond0 = this.additionalTweenIfPrevMenuWas == this.myBackWas;
            var test0 = cond0 || this.additionalTweenIfPrevMenuWas2 == this.myBackWas;
            var b2 = this.additionalTweenIfPrevMenuWas == 0;
            var test1 = test0 || b2;
            if (test1)
            {
                var go13 = this.additionalPanelToTweenBack;
                var comp7 = go13.GetComponent(typeof(UIPlayTween));
                var script5 = (UIPlayTween)comp7;
                if ((bool)script5)
                {
                    var b3 = true;
                    script5.Play(b3);
                }
            }
        }
        var b4 = this.tweenBackground;
        if (b4)
        {
            var go14 = this.backgroundPanel;
            var comp8 = go14.GetComponent(typeof(UIPlayTween));
            var script6 = (UIPlayTween)comp8;
            if ((bool)script6)
            {
                var b5 = true;
                script6.Play(b5);
            }
        }
        var b6 = (bool)scriptA;
        if (b6)
        {
            var b7 = this.tweenMe;
            if (b7)
            {
                var b8 = true;
                scriptA.Play(b8);
            }
        }
        var b9 = (bool)scriptB;
        if (b9)
        {
            var b10 = this.tweenNext;
            if (b10)
            {
                var b11 = i1 != 1;
                if (b11)
                {
                    var b12 = true;
                    scriptB.Play(b12);
                }
            }
        }
        // Updated last because the panel lookups above use the old menuState; after this,
        // previousMenuState holds the menu being left.
        GUI_Control.previousMenuState = i0;
        GUI_Control.menuState = i1;
    }

    public virtual void Main()
    {
    }

    public UnityEngine.GameObject GUI_controller;
    public bool tweenMe;
    public bool tweenNext;
    public bool tweenBackground;
    public UnityEngine.GameObject additionalPanelToTweenBack;
    public int additionalTweenIfPrevMenuWas;
    public int additionalTweenIfPrevMenuWas2;
    public UnityEngine.GameObject backgroundPanel;
    public int myBackWas;
    private UnityEngine.GameObject previousMenuContainer;
    private UnityEngine.GameObject previousMenuPanel;
    private UnityEngine.GameObject nextMenuContainer;
    private UnityEngine.GameObject nextMenuPanel;
    private GUI_Control guiControlScript;
}
