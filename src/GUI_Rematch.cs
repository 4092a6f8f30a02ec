/*
 * Ready button for a two-player rematch. A click marks this button ready, turns it green with the
 * label READY and checks the other player's sibling button; when that one is ready too,
 * GUI_Control.Rematch is called. OnEnable resets the button to white, "Rematch!" and not ready
 * each time it is shown.
 */
using System;
using UnityEngine;

[Serializable]
public class GUI_Rematch : MonoBehaviour
{
	/// <summary>
	/// A value of 1 looks up the sibling Btn_Rematch_P2; any other value looks up Btn_Rematch_P1.
	/// </summary>
	public int player;

	public bool ready;

	public GUI_Rematch()
	{
		this.player = 1;
	}

	public virtual void OnEnable()
	{
		this.ready = false;
		((UILabel) this.transform.Find("Label").gameObject.GetComponent(typeof(UILabel))).text = "Rematch!";
		this.ChangeColor(Color.white);
	}

	public virtual void OnClick()
	{
		// Once ready, further clicks are ignored until OnEnable resets the button.
		if (!this.ready)
		{
			this.ChangeColor(Color.green);
			((UILabel) this.transform.Find("Label").gameObject.GetComponent(typeof(UILabel))).text = "READY";
			this.ready = true;
			GameObject otherButton = null;
			if (this.player == 1)
			{
				otherButton = this.transform.parent.Find("Btn_Rematch_P2").gameObject;
			}
			else
			{
				otherButton = this.transform.parent.Find("Btn_Rematch_P1").gameObject;
			}
			// Only the second of the two clicks calls Rematch, since at the first click the other
			// button is still not ready.
			if (((GUI_Rematch) otherButton.GetComponent(typeof(GUI_Rematch))).ready)
			{
				GameObject control = GameObject.Find("GUI_Control");
				((GUI_Control) control.GetComponent(typeof(GUI_Control))).Rematch();
			}
		}
	}

	/// <summary>
	/// Sets the same color for normal, hover, pressed and disabled, so the button keeps that color
	/// in every state.
	/// </summary>
	public virtual void ChangeColor(Color toColor)
	{
		((UIButtonColor) this.gameObject.GetComponent(typeof(UIButtonColor))).defaultColor = toColor;
		((UIButtonColor) this.gameObject.GetComponent(typeof(UIButtonColor))).hover = toColor;
		((UIButtonColor) this.gameObject.GetComponent(typeof(UIButtonColor))).pressed = toColor;
		((UIButton) (UIButton) this.gameObject.GetComponent(typeof(UIButton))).disabledColor = toColor;
		((UIButton) this.gameObject.GetComponent(typeof(UIButton))).UpdateColor(true, true);
	}

	public virtual void Main()
	{
	}
}
