// Stand-in for the app store's billing service: no store is reachable, so every purchase comes
// back unpaid. Only a test's own call may set s_answerPaid to make it pay.
public static class BillingService
{
	public static bool s_answerPaid = false;

	/// <summary>
	/// Asks the store to charge the product; true when it was paid.
	/// </summary>
	public static bool purchase(string productId, float price)
	{
		return s_answerPaid;
	}
}
