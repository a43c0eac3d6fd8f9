public class PrizesConfiguration
{
	/// <summary>
	/// Coins a refill of the fuel tank costs, for the first refill of a try, the second, and so on.
	/// </summary>
	public int[] RefillFuelPrizes;

	/// <summary>
	/// Reward coins for a mission's first, second and third star, paid once each.
	/// </summary>
	public int[] MissionStarPrizes;
}
