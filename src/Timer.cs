/// <summary>
/// The mission timer, in seconds; it runs while the flight is on and not paused.
/// </summary>
public static class Timer
{
	public static float TimerValue = 0f;
	public static bool s_isRunning = false;

	public static void update(float deltaTime)
	{
		if (s_isRunning)
		{
			TimerValue += deltaTime;
		}
	}
}
