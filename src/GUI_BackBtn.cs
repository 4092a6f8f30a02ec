/*
 * Returns the menu to the panel recorded in myBackWas, using the panel array and static menu state
 * held by GUI_Control. MyBackWas copies GUI_Control.previousMenuState, so it must run before
 * PlayTweens, which reads it. PlayTweens picks the current and target panels, enables or activates
 * the target, plays the configured tweens, then updates the static state so the menu just left
 * becomes the previous one. EnablePreviousColliders uses the target panel chosen by PlayTweens, so
 * it has to run after it.
 */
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
        // Besides the target panel, going back to menu 9, 16 or 8 also turns on the colliders of
        // panel 24.
        if (this.myBackWas == 9 || this.myBackWas == 16 || this.myBackWas == 8)
        {
            ((GUI_PnlColliders)this.guiControlScript.menuPanels[24].GetComponent(typeof(GUI_PnlColliders))).EnableColliders();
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

    public virtual void PlayTweens()
    {
        var guiControl = (GUI_Control)this.GUI_controller.GetComponent(typeof(GUI_Control));
        var menuLeft = GUI_Control.menuState;
        var menuBack = this.myBackWas;
        this.previousMenuPanel = guiControl.menuPanels[menuLeft];
        this.nextMenuPanel = guiControl.menuPanels[menuBack];
        // Menu 1 is not activated. Instead the colliders on panels 2, 17 and 18 are enabled, and
        // the tween for the target panel is skipped further down.
        if (menuBack == 1)
        {
            ((GUI_PnlColliders)guiControl.menuPanels[2].GetComponent(typeof(GUI_PnlColliders))).EnableColliders();
            ((GUI_PnlColliders)guiControl.menuPanels[17].GetComponent(typeof(GUI_PnlColliders))).EnableColliders();
            ((GUI_PnlColliders)guiControl.menuPanels[18].GetComponent(typeof(GUI_PnlColliders))).EnableColliders();
        }
        else
        {
            this.nextMenuPanel.SetActive(true);
        }
        // Going back to menu 24 reactivates its first collider object and moves the panel to a
        // local y of 0, keeping x and z.
        if (menuBack == 24)
        {
            ((GUI_PnlColliders)guiControl.menuPanels[24].GetComponent(typeof(GUI_PnlColliders))).collidersInPanel[0].SetActive(true);
            var position = guiControl.menuPanels[24].transform.localPosition;
            position.y = 0;
            guiControl.menuPanels[24].transform.localPosition = position;
        }
        this.previousMenuContainer = this.previousMenuPanel.transform.parent.gameObject;
        this.nextMenuContainer = this.nextMenuPanel.transform.parent.gameObject;
        var previousTween = (UIPlayTween)this.previousMenuPanel.GetComponent(typeof(UIPlayTween));
        var nextTween = (UIPlayTween)this.nextMenuPanel.GetComponent(typeof(UIPlayTween));
        if (this.additionalPanelToTweenBack != null)
        {
            // The extra panel tweens when myBackWas matches either configured menu, or whenever
            // the first setting is 0. For example, a setting of 0 with myBackWas 5 still plays it.
            if (this.additionalTweenIfPrevMenuWas == this.myBackWas || this.additionalTweenIfPrevMenuWas2 == this.myBackWas || this.additionalTweenIfPrevMenuWas == 0)
            {
                var additionalTween = (UIPlayTween)this.additionalPanelToTweenBack.GetComponent(typeof(UIPlayTween));
                if (additionalTween)
                {
                    additionalTween.Play(true);
                }
            }
        }
        if (this.tweenBackground)
        {
            var backgroundTween = (UIPlayTween)this.backgroundPanel.GetComponent(typeof(UIPlayTween));
            if (backgroundTween)
            {
                backgroundTween.Play(true);
            }
        }
        if (previousTween && this.tweenMe)
        {
            previousTween.Play(true);
        }
        if (nextTween && this.tweenNext && menuBack != 1)
        {
            nextTween.Play(true);
        }
        // Updating the state here means a later MyBackWas call records the menu just left. For
        // example, going from menu 7 back to 3 stores 7 as previous and 3 as current.
        GUI_Control.previousMenuState = menuLeft;
        GUI_Control.menuState = menuBack;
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
