using UnityEngine;

/// <summary>
/// The game scene's state while a start-of-mission tutorial pop-up is shown: its shop button (or
/// X) opens the gear shop; once no pop-up is shown or waiting, the mission is played.
/// </summary>
public class TutorialImageState : State
{
	public MenuButton ShopButton;
	private GameScene m_scene;

	public override void enter(IStatedObject _parent)
	{
		m_scene = Main.m_gameScene;
		float scale = Main.m_globalSizeScale;
		ShopButton = new MenuButton(FrameData.get(SpriteFrame.MENU1_SHOP_BUTTON), new Vector2(-Screen.width * 0.5f + 60f * scale, -Screen.height * 0.5f + 60f * scale), 0.25f, m_scene.m_uiEntityEngine, m_scene.m_uiSpriteEngine, FAlign.CENTER, FAlign.CENTER, false);
		ShopButton.addControllerShortCut(FrameData.get(SpriteFrame.CONTROLLER_BUTTON_X), new Vector2(25f, -25f) * scale);
	}

	public override void execute()
	{
		if (ShopButton.wasReleased || ControllerMapping.isKeyDown("buttonX", true))
		{
			m_scene.m_stateMachine.changeState(m_scene.state_inGameGear);
		}
		else if (!UiNotifications.popupOnScreen && UiNotifications.popupQueueItems == 0)
		{
			m_scene.m_stateMachine.changeState(m_scene.state_game);
		}
	}

	public override void exit()
	{
		ShopButton.destroy();
	}
}
