/*
 * Holds eight numeric values describing one mission, all stored as floats.
 */
using System;

[Serializable]
public class MissionData
{
	public float missionNo;
	public float goalMin;
	public float goalMax;
	public float atStart;
	public float toWatch;
	public float isTotal;
	public float usedIcon;
	public float localPair;

	/// <summary>
	/// Copies each argument into the field of the matching name, without any checking.
	/// </summary>
	public MissionData(float new_missionNo, float new_goalMin, float new_goalMax, float new_atStart, float new_toWatch, float new_isTotal, float new_usedIcon, float new_localPair)
	{
		missionNo = new_missionNo;
		goalMin = new_goalMin;
		goalMax = new_goalMax;
		atStart = new_atStart;
		toWatch = new_toWatch;
		isTotal = new_isTotal;
		usedIcon = new_usedIcon;
		localPair = new_localPair;
	}
}
