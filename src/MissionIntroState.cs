using System;
using System.Collections.Generic;

/// <summary>
/// The game scene's first state for a mission: it starts the mission's tracking, queues the
/// mission's start hint, then goes to the tutorial image or straight to play.
/// </summary>
public class MissionIntroState : State
{
	/// <summary>
	/// The missions started in this run, by id.
	/// </summary>
	private static HashSet<string> s_startedMissions = new HashSet<string>();

	public override void execute()
	{
		GameScene scene = Main.m_gameScene;
		bool firstStart = s_startedMissions.Add(Missions.getMissionIdString(Main.selectedSolarSystem, Main.selectedMission));
		MSDKTracking.firstTimeMissionStart = DateTime.Now;
		MSDKTracking.firstTryStartTime = DateTime.Now;
		MSDKTracking.logEvent_LEVEL_START();
		if (Tutorial.showTutorialStartImage(firstStart))
		{
			scene.m_stateMachine.changeState(scene.state_tutImage);
		}
		else
		{
			scene.m_stateMachine.changeState(scene.state_game);
		}
	}
}
