using UnityEngine;

/// <summary>
/// In-app purchases: the products with their prices, the daily bonus amounts, and the charge that
/// asks the store's billing and applies a purchase only once it is paid.
/// </summary>
public static class IAP
{
	/// <summary>
	/// The promotional products are 12 on, in the order of promotionalItem.
	/// </summary>
	public enum Type
	{
		MissionComplete3Star,
		MissionComplete,
		PromotionalCharacters = 12,
		PromotionalFuelBall,
		PromotionalMagnet
	}

	/// <summary>
	/// Prices in yuan, in the order: MissionComplete3Star, MissionComplete, then the promotional
	/// products.
	/// </summary>
	public static int[] prices = new int[] { 6, 12, 6, 6, 6 };

	/// <summary>
	/// Coins of each day of the daily bonus streak.
	/// </summary>
	public static int[] dailyBonus = new int[] { 100, 150, 200, 250, 300, 400, 500 };

	/// <summary>
	/// Product ids of the promotional offers, in the order of StringID PROMOTIONAL_PAGE_* and
	/// IAP.Type from PromotionalCharacters.
	/// </summary>
	public static string[] promotionalItem = new string[] { "promo_character_pack", "promo_fuel_orbs", "promo_coin_magnet" };

	/// <summary>
	/// Charges the product; payload tells which mission a mission purchase is for, as
	/// solarSystem * 100 + mission. When the store answers, the IAP event is logged with the
	/// answer, and a paid purchase is applied.
	/// </summary>
	public static void charge(Type type, int payload)
	{
		int index = type < Type.PromotionalCharacters ? (int)type : (int)type - (int)Type.PromotionalCharacters + 2;
		string productId = type < Type.PromotionalCharacters ? type.ToString() : promotionalItem[index - 2];
		BillingService.purchase(productId, prices[index], delegate(bool paid)
		{
			MSDKTracking.packID = productId;
			MSDKTracking.moneySpent = prices[index];
			MSDKTracking.moneyCurrency = "CNY";
			MSDKTracking.coinEarned = 0;
			MSDKTracking.storeAction = paid ? "Success" : "Failed";
			MSDKTracking.logEvent_IAP();
			if (!paid)
			{
				return;
			}
			MSDKTracking.totalHardMoneySpent += prices[index];
			int solarSystem = payload / 100;
			int mission = payload % 100;
			SummaryState summary = (SummaryState)Main.m_gameScene.state_summary;
			if (type == Type.MissionComplete3Star)
			{
				Missions.setThreeStars(solarSystem, mission);
				Missions.UnlockNextMission(solarSystem, mission);
				Main.isPurchasedComplete3star = true;
				summary.showComplete3Star();
			}
			else if (type == Type.MissionComplete)
			{
				Missions.UnlockNextMission(solarSystem, mission);
				summary.ClickNextButton();
			}
			else
			{
				PlayerPrefs.SetInt(productId + "_owned", 1);
			}
		});
	}
}
