/*
 * Short message popup. ShowMessage sets the label text and keeps the panels to restore. GoBack
 * notifies GUI_Control, disables this popup's colliders, plays its tween and, unless menuState is
 * 50, re-enables the colliders of the kept panels.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class GUI_ShortMessage : MonoBehaviour
{
	public GameObject messageLabel;

	private List<GUI_PnlColliders> previousPanelScripts;

	public GUI_ShortMessage()
	{
		this.previousPanelScripts = new List<GUI_PnlColliders>();
	}

	public virtual void Start()
	{
	}

	public virtual void ShowMessage(string message, List<GUI_PnlColliders> panelScripts)
	{
		((UILabel) this.messageLabel.GetComponent(typeof(UILabel))).text = message;
		// Keeps the caller's list itself rather than a copy, so the Clear in GoBack also empties
		// the caller's list.
		this.previousPanelScripts = panelScripts;
	}

	public virtual void GoBack()
	{
		((GUI_Control) GameObject.Find("GUI_Control").GetComponent(typeof(GUI_Control))).HidingShortMessage();
		((GUI_PnlColliders) this.gameObject.GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
		UIPlayTween tween = (UIPlayTween) this.gameObject.GetComponent(typeof(UIPlayTween));
		tween.Play(true);
		
		// At menuState 50 the kept panels stay disabled and the list is only cleared.
		if (this.previousPanelScripts.Count > 0 && GUI_Control.menuState != 50)
		{
			foreach (GUI_PnlColliders panel in this.previousPanelScripts)
			{
				panel.EnableCollidersAbsolute();
			}
			this.previousPanelScripts.Clear();
		}
		else
		{
			if (GUI_Control.menuState == 50)
			{
				((GUI_Control) GameObject.Find("GUI_Control").GetComponent(typeof(GUI_Control))).HidingShortMessage();
				this.previousPanelScripts.Clear();
			}
		}
	}

	public virtual void Main()
	{
	}
}
