public class PrizesConfiguration
{
	/// <summary>
	/// Coins a refill of the fuel tank costs, for the first refill of a try, the second, and so on.
	/// </summary>
	public int[] RefillFuelPrizes;
}
