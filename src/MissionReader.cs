/*
 * Builds the static mission table from a comma-separated text resource. Awake resets
 * allMissionsList and then calls ReadMissions, which picks one of two resources by
 * GUI_Control.usingMissions_2 and skips blank and header rows. Each remaining row becomes a
 * MissionReaderData holding a lower goal, an upper goal and the integer value of the Stat member
 * to track. Boss rows also write their own mission number into MissionManager. The list is static,
 * so every instance and caller sees the same table.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;


[System.Serializable]
public class MissionReaderData {
	/// <summary>
	/// goalMax stays 0 for Total rows and for rows whose column 3 is empty; toWatch holds a Stat
	/// member converted to int and then stored as float.
	/// </summary>
	public float goalMin, goalMax, toWatch;
	public MissionReaderData(float new_goalMin, float new_goalMax, float new_toWatch) {
		goalMin = new_goalMin;
		goalMax = new_goalMax;
		toWatch = new_toWatch;
	}
}
[System.Serializable]
public class MissionReader : MonoBehaviour {
	public static List<MissionReaderData> allMissionsList = new List<MissionReaderData>();

	public void Awake () {
		// Index 0 holds a blank entry so that each row's mission number matches its list index.
		// This relies on the table rows being in order with no gaps. The list is static, so a
		// second Awake starts it over.
		allMissionsList.Clear();
		allMissionsList.Add(new MissionReaderData(0, 0, 0));
		ReadMissions();
	}

	/// <summary>
	/// Each kept row needs at least six columns (zero-based): 0 mission number, 1 action, 2 minimum
	/// goal, 3 maximum goal, 4 extra category, 5 Total or Local. A kept row with fewer columns
	/// throws from the list indexer. A missing resource makes the cast yield null, and reading
	/// .text then throws.
	/// </summary>
	public void ReadMissions () {
		// READ THE FILE
		TextAsset missionTextAsset;
		if (GUI_Control.usingMissions_2) {
			missionTextAsset = (TextAsset)Resources.Load("missions_2");
		} else {
			missionTextAsset = (TextAsset)Resources.Load("missions");
		}
		// Splits on "\r\n" or "\n", so a table saved with CRLF endings reads as one with LF.
		var missionLines = missionTextAsset.text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None).ToList();
		
		
		// TRANSFORM TO RAREMIS
		foreach(string line in missionLines) { //goes through all raw lines
			// A plain comma split with no quote handling, so a comma inside a value shifts every
			// later column.
			var dataFromLine = line.Split(new[] { "," }, StringSplitOptions.None).ToList();
			bool isTotal = false;
			// Reset for each row so values never carry over from the previous line; a row that
			// sets nothing stores zeros.
			float goalMin = 0, goalMax = 0, toWatch = 0;
			// An empty line, including the one left by a trailing newline, splits into a single
			// empty string and is skipped here. A non-numeric column 2 makes float.Parse throw and
			// stops the whole read.
			if (dataFromLine[0] != string.Empty  &&  dataFromLine[0] != "Mission No") { // not to include empty and the title...
				// TOTAL OR LOCAL
				if (dataFromLine[5] == "Total" ||  dataFromLine[5] == "Local") {
					// Column 5 is read before the action because both the action and the category
					// branches choose between Total and Local counters.
					if (dataFromLine[5] == "Total") {
						isTotal = true;
					} else {
						isTotal = false;
					}
				} else {
					// Invalid values here and in the other two checks are only logged: the row is
					// still appended, so later rows keep their index, and it is treated as Local.
					Debug.LogError(" -Total/Local- parameter in mission data text in MISSION_No: " + dataFromLine[0] + " is invalid | value is: |" + dataFromLine[5] + "|");
				}

				// 1ST ARG
				if (dataFromLine[1] == "Destroy" || dataFromLine[1] == "Collect" || dataFromLine[1] == "Survive") {
					if (dataFromLine[1] == "Destroy") {
						if (isTotal) {
							toWatch = (int) Stat.enemiesDestroyedTotal;
						} else {
							toWatch = (int) Stat.enemiesDestroyedLocal;
						}
					} else if (dataFromLine[1] == "Collect") {
						// Collect always watches coinsLocal, whatever column 5 says.
						toWatch = (int) Stat.coinsLocal;
					} else if (dataFromLine[1] == "Survive") {
						if (isTotal) {
							toWatch = (int) Stat.survivedTotal;
						} else {
							toWatch = (int) Stat.survivedLocal;
						}
					}
				} else if (dataFromLine[1] == "Boss_1") {
					toWatch = (int) Stat.destroyedBoss_1_Local;
					// The mission number is parsed as float and rounded, so "12" and "12.0" both
					// give 12.
					MissionManager.boss_1_at = Mathf.RoundToInt(float.Parse(dataFromLine[0], CultureInfo.InvariantCulture.NumberFormat));
				} else if (dataFromLine[1] == "Boss_2") {
					toWatch = (int) Stat.destroyedBoss_2_Local;
					MissionManager.boss_2_at = Mathf.RoundToInt(float.Parse(dataFromLine[0], CultureInfo.InvariantCulture.NumberFormat));
				} else if (dataFromLine[1] == "Boss_3") {
					toWatch = (int) Stat.destroyedBoss_3_Local;
					MissionManager.boss_3_at = Mathf.RoundToInt(float.Parse(dataFromLine[0], CultureInfo.InvariantCulture.NumberFormat));
				} else {
					Debug.LogError(" -DoWhat- parameter in mission data text in MISSION_No: " + dataFromLine[0] + " is invalid | value is: |" + dataFromLine[1] + "|");
				}


				// 2ND ARG
				goalMin = float.Parse(dataFromLine[2], CultureInfo.InvariantCulture.NumberFormat);

				// 3RD ARG
				if (dataFromLine[3] != string.Empty) {
					// Column 3 is an upper goal only for Local rows; Total rows force 0 even when
					// a value is given.
					if (!isTotal) {
						goalMax = float.Parse(dataFromLine[3], CultureInfo.InvariantCulture.NumberFormat);
					} else {
						goalMax = 0;
					}
				} 
				
				// 4TH ARG
				if (dataFromLine[4] == string.Empty   ||   dataFromLine[4] == "BOATS"   ||   dataFromLine[4] == "SHIPS"   ||   dataFromLine[4] == "DESTROYERS"   ||   dataFromLine[4] == "ZIGZAGS"   ||   dataFromLine[4] == "SUBMARINES"   ||   dataFromLine[4] == "ENEMY_TORPEDOS"   ||   dataFromLine[4] == "BOSS_BULLETS"   ||   dataFromLine[4] == "BOSS_MISSILES"   ||   dataFromLine[4] == "AIRPLANES"   ||   dataFromLine[4] == "CANNON"   ||   dataFromLine[4] == "FLAMETHROWER"   ||   dataFromLine[4] == "LASER"   ||   dataFromLine[4] == "HOMING"   ||   dataFromLine[4] == "CLUSTER"   ||  dataFromLine[4] == "SHIELD"   ||   dataFromLine[4] == "MACHINE GUN"   ||   dataFromLine[4] == "TORPEDO") {
					// A recognised category overrides the toWatch chosen from column 1, and an
					// empty column 4 keeps that choice. Example: row "3,Destroy,10,,SHIPS,Local"
					// first picks enemiesDestroyedLocal, then SHIPS switches it to
					// shipsDestroyedLocal, with goalMin 10 and goalMax 0.
					if (dataFromLine[4] == "BOATS") {
						if (isTotal) {
							toWatch = (int) Stat.boatsDestroyedTotal;
						} else {
							toWatch = (int) Stat.boatsDestroyedLocal;
						}
					} else if (dataFromLine[4] == "SHIPS") {
						if (isTotal) {
							toWatch = (int) Stat.shipsDestroyedTotal;
						} else {
							toWatch = (int) Stat.shipsDestroyedLocal;
						}
					} else if (dataFromLine[4] == "DESTROYERS") {
						if (isTotal) {
							toWatch = (int) Stat.destroyersDestroyedTotal;
						} else {
							toWatch = (int) Stat.destroyersDestroyedLocal;
						}
					} else if (dataFromLine[4] == "ZIGZAGS") {
						if (isTotal) {
							toWatch = (int) Stat.zigZagsDestroyedTotal;
						} else {
							toWatch = (int) Stat.zigZagsDestroyedLocal;
						}
					} else if (dataFromLine[4] == "SUBMARINES") {
						if (isTotal) {
							toWatch = (int) Stat.submarinesDestroyedTotal;
						} else {
							toWatch = (int) Stat.submarinesDestroyedLocal;
						}
					} else if (dataFromLine[4] == "ENEMY_TORPEDOS") {
						if (isTotal) {
							toWatch = (int) Stat.torpedosDestroyedTotal;
						} else {
							toWatch = (int) Stat.torpedosDestroyedLocal;
						}
					} else if (dataFromLine[4] == "BOSS_BULLETS") {
						if (isTotal) {
							toWatch = (int) Stat.bulletsDestroyedTotal;
						} else {
							toWatch = (int) Stat.bulletsDestroyedLocal;
						}
					} else if (dataFromLine[4] == "BOSS_MISSILES") {
						if (isTotal) {
							toWatch = (int) Stat.missilesDestroyedTotal;
						} else {
							toWatch = (int) Stat.missilesDestroyedLocal;
						}
					} else if (dataFromLine[4] == "AIRPLANES") {
						if (isTotal) {
							toWatch = (int) Stat.airplanesDestroyedTotal;
						} else {
							toWatch = (int) Stat.airplanesDestroyedLocal;
						}
					} else if (dataFromLine[4] == "CANNON") {
						if (isTotal) {
							toWatch = (int) Stat.destroyedDefaultTotal;
						} else {
							toWatch = (int) Stat.destroyedDefaultLocal;
						}
					} else if (dataFromLine[4] == "FLAMETHROWER") {
						if (isTotal) {
							toWatch = (int) Stat.destroyedFthrowTotal;
						} else {
							toWatch = (int) Stat.destroyedFthrowLocal;
						}
					} else if (dataFromLine[4] == "LASER") {
						if (isTotal) {
							toWatch = (int) Stat.destroyedLaserTotal;
						} else {
							toWatch = (int) Stat.destroyedLaserLocal;
						}
					} else if (dataFromLine[4] == "HOMING") {
						if (isTotal) {
							toWatch = (int) Stat.destroyedHomingTotal;
						} else {
							toWatch = (int) Stat.destroyedHomingLocal;
						}
					} else if (dataFromLine[4] == "CLUSTER") {
						if (isTotal) {
							toWatch = (int) Stat.destroyedClusterTotal;
						} else {
							toWatch = (int) Stat.destroyedClusterLocal;
						}
					} else if (dataFromLine[4] == "SHIELD") {
						if (isTotal) {
							toWatch = (int) Stat.destroyedShieldTotal;
						} else {
							toWatch = (int) Stat.destroyedShieldLocal;
						}
					} else if (dataFromLine[4] == "MACHINE GUN") {
						if (isTotal) {
							toWatch = (int) Stat.destroyedMGunTotal;
						} else {
							toWatch = (int) Stat.destroyedMGunLocal;
						}
					} else if (dataFromLine[4] == "TORPEDO") {
						if (isTotal) {
							toWatch = (int) Stat.destroyedTorpedoTotal;
						} else {
							toWatch = (int) Stat.destroyedTorpedoLocal;
						}
					}
				} else {
					Debug.LogError(" -Xtra Parameter- parameter in mission data text in MISSION_No: " + dataFromLine[0] + " is invalid | value is: |" + dataFromLine[4] + "|");
				}
				//! IMPORTS TO allMissionsList, SO THE MISSION_No MATCHES INDEX
				allMissionsList.Add(new MissionReaderData(goalMin, goalMax, toWatch));
			}
		}
	}
}
