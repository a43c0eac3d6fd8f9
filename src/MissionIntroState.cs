/// <summary>
/// The game scene's first state for a mission.
/// </summary>
public class MissionIntroState : State
{
}
