/*
 * Registers its object with the ChartBoostManager object at Start, and GoBack acts as a click by
 * sending OnClick only while escapeActive is set and an enabled collider exists.
 */
using System;

[Serializable]
public class GUI_AndroidBack : UnityEngine.MonoBehaviour
{
    public GUI_AndroidBack() : base()
    {
        this.escapeActive = true;
    }

    public virtual void Start()
    {
        UnityEngine.GameObject.Find("ChartBoostManager").SendMessage("AddMeToBacks", this.gameObject);
    }

    public virtual void GoBack()
    {
        if (this.escapeActive && this.collider && this.collider.enabled)
        {
            this.gameObject.SendMessage("OnClick");
        }
    }

    public virtual void Main()
    {
    }

    public bool escapeActive;
}
