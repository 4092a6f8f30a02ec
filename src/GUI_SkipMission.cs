/*
 * When clicked, passes this button's missionLabelNo to GUI_Control.InitiateSkipMission.
 */
using System;
using UnityEngine;

[Serializable]
public class GUI_SkipMission : MonoBehaviour
{
	public int missionLabelNo;

	public virtual void OnClickSkipMission()
	{
		((GUI_Control) GameObject.Find("GUI_Control").GetComponent(typeof(GUI_Control))).InitiateSkipMission(this.missionLabelNo);
	}

	public virtual void Main()
	{
	}
}
