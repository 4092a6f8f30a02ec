/*
 * Finds the GUI_Control object at Start and, when clicked, asks its GUI_Control component to start
 * the boss fight numbered myBossNo.
 */
using System;

[Serializable]
public class GUI_BossButton : UnityEngine.MonoBehaviour
{
    public virtual void Start()
    {
        this.guiControl = UnityEngine.GameObject.Find("GUI_Control");
    }

    public virtual void OnClick()
    {
        ((GUI_Control)this.guiControl.GetComponent(typeof(GUI_Control))).StartBossFight(this.myBossNo);
    }

    public virtual void Main()
    {
    }

    public UnityEngine.GameObject guiControl;

    public int myBossNo;
}
