/*
 * Describes one game mode as an equipable store item and supplies its tuning values: start
 * distance, multiplier, speeds, stumble settings, and min/max ranges for yards, roofs, cars and
 * trenches. Every getter looks up myGameMode in FetchPrices.gameModeDetails. When that key exists,
 * it returns the entry's value; otherwise it returns the field set on this component. The lookup
 * runs on each call, so results change as soon as that dictionary gains or loses an entry.
 */
using UnityEngine;

public class GameModeItem : EquipableItem {
	
	public enum GameMode {
		Normal,
		Hard,
		Insane,
		Experienced
	}
	
	/// <summary>
	/// Key into FetchPrices.gameModeDetails; two items with the same mode read the same server
	/// entry.
	/// </summary>
	public GameMode myGameMode;
	//These values are here to preserve the ones stored in editor  The FetchPrices values should override these.
	
	public int startDistance;
	public float multiplier;
	
	
	//These are backup incase server goes down
	public float startSpeed;
	public float speedIncrease;
	public float speedMax;
	
	public float stumbleReduction;
	public float stumbleRecovery;
	
	/// <summary>
	/// Used only when myGameMode has no server entry; once an entry exists, every getter reads from
	/// it and none falls back field by field.
	/// </summary>
	public int yardMin;
	public int yardMax;
	public int roofMin;
	public int roofMax;
	public int carMin;
	public int carMax;
	public int trenchMin;
	public int trenchMax;
	
	public override StoreManager.EquipType equipType()
	{
		return StoreManager.EquipType.GameMode;
	}
	
	/// <summary>
	/// Example: if the entry for Hard holds startDistance 200 and this field is 100, a Hard item
	/// returns 200; an Insane item without an entry returns its own field.
	/// </summary>
	public int GetStartDistance()
	{
		if (FetchPrices.gameModeDetails.ContainsKey(myGameMode))
			return FetchPrices.gameModeDetails[myGameMode].startDistance;
		else
			return startDistance;
	}
	
	public float GetMultiplier()
	{
		if (FetchPrices.gameModeDetails.ContainsKey(myGameMode))
			return FetchPrices.gameModeDetails[myGameMode].multiplier;
		else
			return multiplier;
	}
	
	public float GetStartSpeed()
	{
		if (FetchPrices.gameModeDetails.ContainsKey(myGameMode))
			return FetchPrices.gameModeDetails[myGameMode].startSpeed;
		else
			return startSpeed;
	}
	
	public float GetSpeedIncrease()
	{
		if (FetchPrices.gameModeDetails.ContainsKey(myGameMode))
			return FetchPrices.gameModeDetails[myGameMode].speedIncrease;
		else
			return speedIncrease;
	}
	
	public float GetSpeedMax()
	{
		if (FetchPrices.gameModeDetails.ContainsKey(myGameMode))
			return FetchPrices.gameModeDetails[myGameMode].speedMax;
		else
			return speedMax;
	}
	
	public float GetStumbleReduction()
	{
		if (FetchPrices.gameModeDetails.ContainsKey(myGameMode))
			return FetchPrices.gameModeDetails[myGameMode].stumbleReduction;
		else
			return stumbleReduction;
	}
	
	public float GetStumbleRecovery()
	{
		if (FetchPrices.gameModeDetails.ContainsKey(myGameMode))
			return FetchPrices.gameModeDetails[myGameMode].stumbleRecovery;
		else
			return stumbleRecovery;
	}	
	
	
	public int GetYardMin()
	{
		if (FetchPrices.gameModeDetails.ContainsKey(myGameMode))
			return FetchPrices.gameModeDetails[myGameMode].yardMin;
		else
			return yardMin;
	}
	
	public int GetYardMax()
	{
		if (FetchPrices.gameModeDetails.ContainsKey(myGameMode))
			return FetchPrices.gameModeDetails[myGameMode].yardMax;
		else
			return yardMax;
	}
	
	public int GetRoofMin()
	{
		if (FetchPrices.gameModeDetails.ContainsKey(myGameMode))
			return FetchPrices.gameModeDetails[myGameMode].roofMin;
		else
			return roofMin;
	}
	
	
	public int GetRoofMax()
	{
		if (FetchPrices.gameModeDetails.ContainsKey(myGameMode))
			return FetchPrices.gameModeDetails[myGameMode].roofMax;
		else
			return roofMax;
	}
	
	public int GetCarMin()
	{
		if (FetchPrices.gameModeDetails.ContainsKey(myGameMode))
			return FetchPrices.gameModeDetails[myGameMode].carMin;
		else
			return carMin;
	}
	
	public int GetCarMax()
	{
		if (FetchPrices.gameModeDetails.ContainsKey(myGameMode))
			return FetchPrices.gameModeDetails[myGameMode].carMax;
		else
			return carMax;
	}
	
	
	public int GetTrenchMin()
	{
		if (FetchPrices.gameModeDetails.ContainsKey(myGameMode))
			return FetchPrices.gameModeDetails[myGameMode].trenchMin;
		else
			return trenchMin;
	}
	
	public int GetTrenchMax()
	{
		if (FetchPrices.gameModeDetails.ContainsKey(myGameMode))
			return FetchPrices.gameModeDetails[myGameMode].trenchMax;
		else
			return trenchMax;
	}
	
	
}
