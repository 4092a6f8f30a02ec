using System;

[Serializable]
public class GUI_BossButton : UnityEngine.MonoBehaviour
{
    public virtual void Start()
    {
        var go0 = UnityEngine.GameObject.Find("GUI_Control");
        this.guiControl = go0;
    }

    /// <summary>
    /// Starts the boss fight numbered myBossNo; guiControl has to be found in Start before the
    /// first click.
    /// </summary>
    public virtual void OnClick()
    {
        var go0 = this.guiControl;
        var com0 = go0.GetComponent(typeof(GUI_Control));
        var scr0 = (GUI_Control)com0;
        var i0 = this.myBossNo;
        scr0.StartBossFight(i0);
    }

    public virtual void Main()
    {
    }

    public UnityEngine.GameObject guiControl;

    public int myBossNo;
}
