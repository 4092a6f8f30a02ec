using System;
using UnityEngine;

[Serializable]
public class GUI_StatsLabel : MonoBehaviour
{
	public Camera nGuiCam;

	/// <summary>
	/// Pins the label's left edge 10 screen pixels from the left side of the NGUI camera view.
	/// </summary>
	public virtual void Start()
	{
		float offset = this.nGuiCam.ScreenToWorldPoint(new Vector3(10, 0, 0)).x;
		Vector3 screenPosition = this.transform.position;
		screenPosition.x = offset;
		this.transform.position = screenPosition;
	}

	/// <summary>
	/// Builds the whole stats page from fixed MissionManager.stats indexes; each index must match
	/// the stat that label names.
	/// </summary>
	public virtual void SetStatsText()
	{
		// Each entry ends with two newlines, giving a blank line between stats.
		string statText = null;
		statText = (("\n" + "\n") + "STATS") + "\n" + "\n";
		statText = statText + (("Total Playthroughs: " + MissionManager.stats[57]) + "\n" + "\n");
		// Time stats are rounded to whole seconds for display only; the stored values keep their
		// fractions.
		statText = statText + (("Total Time Played: " + Mathf.Round(MissionManager.stats[4])) + " seconds" + "\n" + "\n");
		statText = statText + (("Max Survival Time: " + Mathf.Round(MissionManager.stats[45])) + " seconds" + "\n" + "\n");
		// Index 52 is the overall maximum wave; 53 to 56 are per difficulty, Rookie to Elite in
		// that order.
		statText = statText + (("Max Wave Reached: " + "Wave " + MissionManager.stats[52]) + "\n" + "\n");
		statText = statText + (("Max Wave Reached as Rookie: " + "Wave " + MissionManager.stats[53]) + "\n" + "\n");
		statText = statText + (("Max Wave Reached as Fighter: " + "Wave " + MissionManager.stats[54]) + "\n" + "\n");
		statText = statText + (("Max Wave Reached as Veteran: " + "Wave " + MissionManager.stats[55]) + "\n" + "\n");
		statText = statText + (("Max Wave Reached as Elite: " + "Wave " + MissionManager.stats[56]) + "\n" + "\n");
		// Totals and one-game maxima use separate indexes, for example 6 and 46 for enemies.
		statText = statText + (("Total Enemies Destroyed: " + MissionManager.stats[6]) + "\n" + "\n");
		statText = statText + (("Max Enemies Destroyed In One Game: " + MissionManager.stats[46]) + "\n" + "\n");
		statText = statText + (("Total Boats Destroyed: " + MissionManager.stats[8]) + "\n" + "\n");
		statText = statText + (("Max Boats Destroyed In One Game: " + MissionManager.stats[47]) + "\n" + "\n");
		statText = statText + (("Total Ships Destroyed: " + MissionManager.stats[9]) + "\n" + "\n");
		statText = statText + (("Max Ships Destroyed In One Game: " + MissionManager.stats[48]) + "\n" + "\n");
		statText = statText + (("Total Zigzags Destroyed: " + MissionManager.stats[10]) + "\n" + "\n");
		statText = statText + (("Max Zigzags Destroyed In One Game: " + MissionManager.stats[50]) + "\n" + "\n");
		statText = statText + (("Total Destroyers Destroyed: " + MissionManager.stats[11]) + "\n" + "\n");
		statText = statText + (("Max Destroyers Destroyed In One Game: " + MissionManager.stats[49]) + "\n" + "\n");
		statText = statText + (("Total Submarines Destroyed: " + MissionManager.stats[12]) + "\n" + "\n");
		statText = statText + (("Max Submarines Destroyed In One Game: " + MissionManager.stats[51]) + "\n" + "\n");
		// Indexes 26 to 33 are kills per weapon, in the order listed.
		statText = statText + (("Enemies Destroyed Using Cannon: " + MissionManager.stats[26]) + "\n" + "\n");
		statText = statText + (("Enemies Destroyed Using Laser: " + MissionManager.stats[27]) + "\n" + "\n");
		statText = statText + (("Enemies Destroyed Using Cluster Bombs: " + MissionManager.stats[28]) + "\n" + "\n");
		statText = statText + (("Enemies Destroyed Using Shield: " + MissionManager.stats[29]) + "\n" + "\n");
		statText = statText + (("Enemies Destroyed Using Machine Gun: " + MissionManager.stats[30]) + "\n" + "\n");
		statText = statText + (("Enemies Destroyed Using Flamethrower: " + MissionManager.stats[31]) + "\n" + "\n");
		statText = statText + (("Enemies Destroyed Using Homing Missiles: " + MissionManager.stats[32]) + "\n" + "\n");
		statText = statText + (("Enemies Destroyed Using Torpedo: " + MissionManager.stats[33]) + "\n" + "\n");
		((UILabel) this.gameObject.GetComponent(typeof(UILabel))).text = statText;
	}

	public virtual void Main()
	{
	}
}
