using UnityEngine;

[System.Serializable]
public enum Stat {
	lastMission, 			//int  0
	missionsFinished,		//int  1
	coins,					//int	2	
	coinsLocal,				//int	3
	survivedTotal,			//int	4
	survivedLocal,			//int	5
	enemiesDestroyedTotal,	//int	6
	enemiesDestroyedLocal,	//int	7
	boatsDestroyedTotal,	//int	8
	shipsDestroyedTotal,		//int	9
	zigZagsDestroyedTotal,	//int	10
	destroyersDestroyedTotal, //int	11
	submarinesDestroyedTotal,	//int 12
	torpedosDestroyedTotal,	//int 13
	bulletsDestroyedTotal,	//int 14
	missilesDestroyedTotal,	//int 15
	airplanesDestroyedTotal,//int 16
	boatsDestroyedLocal,		//int	17
	shipsDestroyedLocal,		//int	18
	zigZagsDestroyedLocal,		//int	19
	destroyersDestroyedLocal,	//int	20
	submarinesDestroyedLocal,	//int	21
	torpedosDestroyedLocal,		//int 22
	bulletsDestroyedLocal,		//int 23
	missilesDestroyedLocal,		//int 24
	airplanesDestroyedLocal,	//int 25
	destroyedDefaultTotal,	//int 26
	destroyedLaserTotal,		//int 27
	destroyedClusterTotal,	//int 28
	destroyedShieldTotal,		//int 29
	destroyedMGunTotal,		//int	30
	destroyedFthrowTotal,		//int 31
	destroyedHomingTotal,		//int 32
	destroyedTorpedoTotal,		//int 33
	destroyedDefaultLocal,	//int 34
	destroyedLaserLocal,		//int 35
	destroyedClusterLocal,	//int 36
	destroyedShieldLocal,		//int 37
	destroyedMGunLocal,		//int 38
	destroyedFthrowLocal,		//int 39
	destroyedHomingLocal,		//int 40
	destroyedTorpedoLocal,		//int 41
	destroyedBoss_1_Local,		//int 42
	destroyedBoss_2_Local,		//int 43
	destroyedBoss_3_Local,		//int 44
	maximumSurvived,		//int 45
	maximumEnemies,			//int 46
	maximumBoats,			//int 47
	maximumShips,			//int 48
	maximumDestroyers,		//int 49
	maximumZigZags,			//int 50
	maximumSubmarines,		//int 51
	/// <summary>
	/// These five entries hold bool arrays, unlike the int entries. totalPlaythroughs therefore
	/// comes after them as 57.
	/// </summary>
	maximumWaveReached, 	//bool array
	maximumWaveReachedRookie,		//bool array
	maximumWaveReachedFighter,		//bool array
	maximumWaveReachedVeteran,		//bool array
	maximumWaveReachedElite,		//bool array
	totalPlaythroughs, 		//int 57
	destroyedBoss_1_Total,		//int 58
	destroyedBoss_2_Total,		//int 59
	destroyedBoss_3_Total,		//int 60
	NumberOfElements}
