// Stand-in for the leaderboard and sign-in service: the player is not signed in, so nothing is
// recorded.
public class LeaderBoardManager
{
	private static LeaderBoardManager s_instance = new LeaderBoardManager();

	public static LeaderBoardManager Instance { get { return s_instance; } }

	public bool IsSignedIn { get { return false; } }

	public void OnMissionFinished()
	{
	}
}
