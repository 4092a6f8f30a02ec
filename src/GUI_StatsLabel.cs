/*
 * Statistics label. Start moves the label so its x matches the point 10 screen pixels from the
 * left edge as seen by nGuiCam, and leaves y and z as they were. SetStatsText builds one text from
 * MissionManager.stats, reading each line at the index of a Stat value, and writes it into the
 * UILabel on this object. Nothing in this class calls SetStatsText, so the text only changes when
 * another script calls it.
 */
using System;
using UnityEngine;

[Serializable]
public class GUI_StatsLabel : MonoBehaviour
{
	public Camera nGuiCam;

	public virtual void Start()
	{
		// Only the x of the converted point is used: screen x 10 becomes the world x the label is
		// moved to.
		float offset = this.nGuiCam.ScreenToWorldPoint(new Vector3(10, 0, 0)).x;
		Vector3 screenPosition = this.transform.position;
		screenPosition.x = offset;
		this.transform.position = screenPosition;
	}

	/// <summary>
	/// Builds the whole text in statText and assigns it to the label once, at the end.
	/// </summary>
	public virtual void SetStatsText()
	{
		string statText = null;
		// The text opens with two blank lines and the title. Every entry after it ends in two
		// newlines, which leaves a blank line between entries.
		statText = (("\n" + "\n") + "STATS") + "\n" + "\n";
		statText = statText + (("Total Playthroughs: " + MissionManager.stats[(int)Stat.totalPlaythroughs]) + "\n" + "\n");
		// The two time stats are rounded with Mathf.Round, so 125.6 shows as "126 seconds"; all
		// other stats are joined as stored.
		statText = statText + (("Total Time Played: " + Mathf.Round(MissionManager.stats[(int)Stat.survivedTotal])) + " seconds" + "\n" + "\n");
		statText = statText + (("Max Survival Time: " + Mathf.Round(MissionManager.stats[(int)Stat.maximumSurvived])) + " seconds" + "\n" + "\n");
		// Wave entries put "Wave " before the number, e.g. "Max Wave Reached: Wave 12".
		statText = statText + (("Max Wave Reached: " + "Wave " + MissionManager.stats[(int)Stat.maximumWaveReached]) + "\n" + "\n");
		statText = statText + (("Max Wave Reached as Rookie: " + "Wave " + MissionManager.stats[(int)Stat.maximumWaveReachedRookie]) + "\n" + "\n");
		statText = statText + (("Max Wave Reached as Fighter: " + "Wave " + MissionManager.stats[(int)Stat.maximumWaveReachedFighter]) + "\n" + "\n");
		statText = statText + (("Max Wave Reached as Veteran: " + "Wave " + MissionManager.stats[(int)Stat.maximumWaveReachedVeteran]) + "\n" + "\n");
		statText = statText + (("Max Wave Reached as Elite: " + "Wave " + MissionManager.stats[(int)Stat.maximumWaveReachedElite]) + "\n" + "\n");
		statText = statText + (("Total Enemies Destroyed: " + MissionManager.stats[(int)Stat.enemiesDestroyedTotal]) + "\n" + "\n");
		statText = statText + (("Max Enemies Destroyed In One Game: " + MissionManager.stats[(int)Stat.maximumEnemies]) + "\n" + "\n");
		statText = statText + (("Total Boats Destroyed: " + MissionManager.stats[(int)Stat.boatsDestroyedTotal]) + "\n" + "\n");
		statText = statText + (("Max Boats Destroyed In One Game: " + MissionManager.stats[(int)Stat.maximumBoats]) + "\n" + "\n");
		statText = statText + (("Total Ships Destroyed: " + MissionManager.stats[(int)Stat.shipsDestroyedTotal]) + "\n" + "\n");
		statText = statText + (("Max Ships Destroyed In One Game: " + MissionManager.stats[(int)Stat.maximumShips]) + "\n" + "\n");
		statText = statText + (("Total Zigzags Destroyed: " + MissionManager.stats[(int)Stat.zigZagsDestroyedTotal]) + "\n" + "\n");
		statText = statText + (("Max Zigzags Destroyed In One Game: " + MissionManager.stats[(int)Stat.maximumZigZags]) + "\n" + "\n");
		statText = statText + (("Total Destroyers Destroyed: " + MissionManager.stats[(int)Stat.destroyersDestroyedTotal]) + "\n" + "\n");
		statText = statText + (("Max Destroyers Destroyed In One Game: " + MissionManager.stats[(int)Stat.maximumDestroyers]) + "\n" + "\n");
		statText = statText + (("Total Submarines Destroyed: " + MissionManager.stats[(int)Stat.submarinesDestroyedTotal]) + "\n" + "\n");
		statText = statText + (("Max Submarines Destroyed In One Game: " + MissionManager.stats[(int)Stat.maximumSubmarines]) + "\n" + "\n");
		// From here on, each line gives the total for one weapon.
		statText = statText + (("Enemies Destroyed Using Cannon: " + MissionManager.stats[(int)Stat.destroyedDefaultTotal]) + "\n" + "\n");
		statText = statText + (("Enemies Destroyed Using Laser: " + MissionManager.stats[(int)Stat.destroyedLaserTotal]) + "\n" + "\n");
		statText = statText + (("Enemies Destroyed Using Cluster Bombs: " + MissionManager.stats[(int)Stat.destroyedClusterTotal]) + "\n" + "\n");
		statText = statText + (("Enemies Destroyed Using Shield: " + MissionManager.stats[(int)Stat.destroyedShieldTotal]) + "\n" + "\n");
		statText = statText + (("Enemies Destroyed Using Machine Gun: " + MissionManager.stats[(int)Stat.destroyedMGunTotal]) + "\n" + "\n");
		statText = statText + (("Enemies Destroyed Using Flamethrower: " + MissionManager.stats[(int)Stat.destroyedFthrowTotal]) + "\n" + "\n");
		statText = statText + (("Enemies Destroyed Using Homing Missiles: " + MissionManager.stats[(int)Stat.destroyedHomingTotal]) + "\n" + "\n");
		statText = statText + (("Enemies Destroyed Using Torpedo: " + MissionManager.stats[(int)Stat.destroyedTorpedoTotal]) + "\n" + "\n");
		((UILabel) this.gameObject.GetComponent(typeof(UILabel))).text = statText;
	}

	public virtual void Main()
	{
	}
}
