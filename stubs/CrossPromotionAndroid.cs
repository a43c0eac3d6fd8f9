// Stand-in for the cross-promotion SDK: it never has urgent news to show.
public static class CrossPromotionAndroid
{
	public static bool canShowUrgentNews() { return false; }

	public static void showUrgentNews() { }
}
