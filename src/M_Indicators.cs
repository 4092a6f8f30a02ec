/*
 * NumberOfElements comes last, so its value, 20, counts the entries before it.
 */
using UnityEngine;

[System.Serializable]
public enum M_Indicators {coins, survive, enemies, boats, ships, zigZags, destroyers, submarines, laser, cluster, shield, mgun, fthrow, homing, torpedo, boss, enTorpedos, enBullets, enMissiles, airplanes, NumberOfElements}
