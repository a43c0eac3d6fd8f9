// Stand-in for the flight's camera: there is no level to film.
public class GameCamera
{
	public void FollowFlyingRabbit()
	{
	}
}
