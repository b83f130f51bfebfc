/*
 * Adds isChosen, set true by some vehicle DoEffect overrides.
 */
using UnityEngine;

public class VehiclePowerupManager : PowerupRootManager 
{
	public bool isChosen=false;
}
