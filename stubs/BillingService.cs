using System;
using System.Collections.Generic;

// Stand-in for the app store's billing service: no store is reachable, so every purchase comes
// back unpaid. As a store does, it answers on a later frame, when the engine passes its messages
// on (update). Only a test's own call may set s_answerPaid to make it pay.
public static class BillingService
{
	public static bool s_answerPaid = false;
	private static List<Action<bool>> s_pending = new List<Action<bool>>();

	/// <summary>
	/// Asks the store to charge the product; onAnswer gets whether it was paid.
	/// </summary>
	public static void purchase(string productId, float price, Action<bool> onAnswer)
	{
		s_pending.Add(onAnswer);
	}

	public static void update()
	{
		Action<bool>[] answers = s_pending.ToArray();
		s_pending.Clear();
		foreach (Action<bool> onAnswer in answers)
		{
			onAnswer(s_answerPaid);
		}
	}
}
