using UnityEngine;

/// <summary>
/// In-app purchases: the products, their prices and the daily bonus amounts.
/// </summary>
public static class IAP
{
	public enum Type
	{
		MissionComplete3Star,
		MissionComplete,
		PromotionalRabbids = 12,
		PromotionalFuelBall,
		PromotionalMagnet
	}

	public static int[] prices = new int[] { 6, 12, 6, 6, 6 };
	public static int[] dailyBonus = new int[] { 100, 150, 200, 250, 300, 400, 500 };

	/// <summary>
	/// Product ids of the promotional offers, in the order of StringID PROMOTIONAL_PAGE_* and
	/// IAP.Type from PromotionalRabbids.
	/// </summary>
	public static string[] promotionalItem = new string[] { "promo_character_pack", "promo_fuel_orbs", "promo_coin_magnet" };

	public static void charge(Type type, int payload)
	{
	}
}
