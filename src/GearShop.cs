/// <summary>
/// The in-game gear shop state.
/// </summary>
public class GearShop : State
{
	public static bool CanChangeCategory = true;
	public static bool CanUpgradeJetpack = true;
	public static int m_selectedCategory = 0;
	public static CoinCounter m_coinCounter;
	public static GearShopHeaderBar m_headerBar;
	public static UpgradeEntry m_upgradeBat;

	public static bool IsInGameShopActive()
	{
		return true;
	}
}
