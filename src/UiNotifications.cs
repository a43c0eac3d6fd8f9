/*
 * Shows one popup at a time over the game and menu scenes, fed by a ten-slot queue of Popup
 * entries. Callers queue entries through addPopupNotification or its wrappers, which fill the next
 * slot and return its index, or -1 when all ten are pending. Each updateLogic call either handles
 * input for the popup on screen or, once nextPopupTimer has run down, takes the oldest entry and
 * passes it to showPopupNotification. That method builds the entity, sprites, text and MenuButtons
 * for the popup's type; removePopupNotification tears them down, fires the callback, resumes a
 * paused game and restarts the timer. Static fields carry the state between these steps:
 * popupOnScreen, s_currentPopup, popupEntityId, the button references and the click flags callers
 * read after a popup closes. initAndLoadResources and setEntityEngine must run before the first
 * popup is shown, and updateVisuals updates the engines created there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class UiNotifications
{
	/// <summary>
	/// True from the end of a successful showPopupNotification until removePopupNotification.
	/// updateLogic uses it to choose between handling input and taking the next queued entry, and
	/// the show, hide, showCurrent and remove methods all check it first.
	/// </summary>
	public static bool popupOnScreen;
	/// <summary>
	/// -1 means there is no popup entity to scale or remove. The plain-text variant of
	/// TextWhileActionNotCompleted leaves it at -1, so hideCurrentPopup, showCurrentPopup and the
	/// entity removal in removePopupNotification all skip that popup.
	/// </summary>
	private static int popupEntityId = -1;

	/// <summary>
	/// Type of the popup now on screen, assigned only after the popup is built. The input switch in
	/// updateLogic and removePopupNotificationOfType read it, so it only means something while
	/// popupOnScreen is true.
	/// </summary>
	public static PopupType popupType;

	/// <summary>
	/// Slots are reused in a ring, and a slot keeps the previous entry's values. For that reason
	/// addPopupNotification writes every field of the slot it fills, and the wrappers set val or
	/// imageFilename only after that call.
	/// </summary>
	private static Popup[] popupQueue = new Popup[10];

	/// <summary>
	/// Index of the next slot to write. The read side in updateLogic does not keep its own index:
	/// it gets the oldest pending slot from this position minus popupQueueItems.
	/// </summary>
	private static int popupQueuePos = 0;

	/// <summary>
	/// Number of pending entries, from 0 up to the array length. addPopupNotification refuses new
	/// entries at 10. updateLogic decrements it before calling showPopupNotification, so an entry
	/// whose show returns early is dropped rather than retried.
	/// </summary>
	public static int popupQueueItems = 0;

	/// <summary>
	/// Number of updateLogic calls to wait after a popup closes before the next queued one is
	/// shown. removePopupNotification sets it to 10, or to 0 when a MissionUnlock2Choice closes
	/// through a button, so that a follow-up popup appears on the next call.
	/// </summary>
	public static int nextPopupTimer = 0;
	
	/// <summary>
	/// button1 is the single or left-hand button of the current popup, button2 the right-hand one.
	/// Both are null when the popup has none. removePopupNotification destroys and nulls these and
	/// s_closeButton on every close.
	/// </summary>
	public static MenuButton button1;

	public static MenuButton button2;

	public static MenuButton button3;
	
	/// <summary>
	/// Corner close button of the panel-style popups. Several cases in updateLogic close the popup
	/// through it, or through buttonB or the back key when it exists.
	/// </summary>
	public static MenuButton s_closeButton;

	/// <summary>
	/// Keeps a MissionUnlock2Choice panel entity alive after that popup closes through one of its
	/// buttons. The Question popup that follows removes this entity together with its own, then
	/// resets the field to -1.
	/// </summary>
	private static int popupMissionUnlockEntityId = -1;

	private static FEntityEngine m_entityEngine;

	private static FSpriteEngine m_spriteEngine2;

	private static FSpriteEngine m_spriteEngine3;

	private static FSpriteEngine m_spriteEngine4;

	private static FSpriteEngine m_spriteEngine5;

	public static FFontEngine m_fontEngine;

	public static FFontEngine m_fontEngine2;

	private static FSpriteEngine tutorialPopupSpriteEngine;

	private static Material tutPopupMaterial;

	private static int tutorialAnimSpriteId;

	private static int tutorialAnimFrame;

	private static Popup s_currentPopup;
	
	/// <summary>
	/// Created only by the RemindBlackHole layout, in the game scene's UI engines, and destroyed
	/// and nulled by removePopupNotification.
	/// </summary>
	private static CoinCounter m_coinCounter;

	/// <summary>
	/// Id of the loose string used by the plain-text TextWhileActionNotCompleted popup. It is -1
	/// for every other layout, so the visibility toggle in updateLogic only ever touches that
	/// string.
	/// </summary>
	private static int s_textId = -1;

	/// <summary>
	/// Scale of each pulsing sprite, recorded when the popup is shown and in the same order as
	/// m_pulseEntityIds. The pulse multiplies these values, and removePopupNotification puts them
	/// back.
	/// </summary>
	private static List<float> s_pulsingSpriteOriginalScales = new List<float>();

	/// <summary>
	/// The pulse range is a multiplier on each sprite's own recorded scale. With 1 to 1.4, a sprite
	/// of scale 0.8 swings between 0.8 and 1.12.
	/// </summary>
	private static float s_spritePulseMinimumScale = 1f;

	private static float s_spritePulseMaximumScale = 1.4f;
	
	/// <summary>
	/// Angular speed, in radians per second, of the sine in updateLogic. A value of 5 gives one
	/// full pulse about every 1.26 s (2π / 5).
	/// </summary>
	private static float s_spritePulseSpeed = 5f;
	
	/// <summary>
	/// Colour of the loose string drawn by the plain-text TextWhileActionNotCompleted layout.
	/// </summary>
	private static Color s_textWhileActionNotCompletedColor = Color.black;

	/// <summary>
	/// Fill colour and outline colour of the button labels in the MissionUnlock2Choice and
	/// DailyBonus layouts. The fill is drawn once; the outline colour is used for four copies
	/// shifted around it.
	/// </summary>
	private static Color s_textMissionUnlockWhen3StarColor = Color.black;

	private static Color s_textMissionUnlockWhen3StarEdgeColor = Color.white;

	/// <summary>
	/// Colour of the shadowed label on the RemindBlackHole buy button.
	/// </summary>
	private static Color s_coinPriceColor = ToolBox.getDoubleColor(255, 223, 0, 255);
	
	/// <summary>
	/// Each click flag is cleared when a popup is shown and set by updateLogic.
	/// removePopupNotification leaves the flags set, so a callback or a later caller can still tell
	/// which button closed the popup.
	/// </summary>
	private static bool s_clickedButton1 = false;

	/// <summary>
	/// Read-only view of s_clickedButton1. It is also set by buttonB and the back key, not only by
	/// releasing button1.
	/// </summary>
	public static bool ClickedButton1
	{
		get
		{
			return s_clickedButton1;
		}
	}
	
	
	private static bool s_clickedButton2 = false;

	public static bool ClickedButton2
	{
		get
		{
			return s_clickedButton2;
		}
	}

	public static bool s_clickedButton3 = false;

	public static bool ClickedButton3
	{
		get
		{
			return s_clickedButton3;
		}
	}
	
	/// <summary>
	/// Only the ExitConfirmation case reads these flags. That case clears isCancelPressed when it
	/// closes the dialog, but it does not clear isOkPressed, because that flag leads to
	/// Application.Quit.
	/// </summary>
	public static bool isOkPressed = false;
	
	public static bool isCancelPressed = false;

	/// <summary>
	/// Baselines that other code sets before it queues an UpgradeBat, BuyBoost or BuyBlackHole
	/// popup. HasActionPopupToBeRemoved closes such a popup once the matching live counter rises
	/// above its baseline.
	/// </summary>
	public static int s_oldPowerLevel = 0;

	public static int s_oldBoostCount = 0;

	public static int s_oldBlackHoleCount = 0;

	/// <summary>
	/// Remaining updateLogic calls before a ShowRewards popup closes by itself. It counts down only
	/// while that popup is on screen, and HasActionPopupToBeRemoved resets it to 60 when the popup
	/// closes.
	/// </summary>
	public static int s_showTime = 60;
	
	/// <summary>
	/// Entity scale saved by hideCurrentPopup and restored by showCurrentPopup. It starts at 0, so
	/// calling showCurrentPopup before any hide shrinks the popup to nothing.
	/// </summary>
	private static float s_popupScale = 0;

	/// <summary>
	/// Creates the two font engines and four sprite engines the layouts draw with, all on the UI
	/// camera. This must run before the first popup is shown, because showPopupNotification
	/// dereferences these engines without checking them.
	/// </summary>
	public static void initAndLoadResources()
	{
		UiNotifications.m_fontEngine = new FFontEngine(ResourcesDataBank.Instance.BillyFontMaterial, 1000, Main.m_uiCam, 8, true, new FCrop(0, 0, 0, 0), ResourcesDataBank.Instance.BillyFontProperties, null, true, 1.1f);
		UiNotifications.m_fontEngine.m_charSpacingScale = 1f;
		// removePopupNotification resets m_fontEngine to this same 0.6 global scale on every
		// close.
		UiNotifications.m_fontEngine.setGlobalScale(0.6f);
		UiNotifications.m_fontEngine2 = new FFontEngine(ResourcesDataBank.Instance.NotificationFontMaterial, 200, Main.m_uiCam, 8, false, new FCrop(0, 0, 0, 0), ResourcesDataBank.Instance.NotificationFontProperties, Shader.Find("NotificationFont"), true, 1f);
		UiNotifications.m_fontEngine2.m_charSpacingScale = 1f;
		UiNotifications.m_fontEngine2.setGlobalScale(0.75f);
		// Usage in this class: m_spriteEngine2 draws the standard overlay, panel, close button and
		// most buttons; m_spriteEngine3 draws the shop-style buttons; m_spriteEngine4 draws item
		// icons; m_spriteEngine5 draws the daily bonus and CS page art.
		UiNotifications.m_spriteEngine2 = new FSpriteEngine(ResourcesDataBank.Instance.MenuSheet3Material, Main.m_uiCam, 8, 100, 1024, 1024, true, true, new Vector3(0f, 0f, -0.1f), null);
		UiNotifications.m_spriteEngine3 = new FSpriteEngine(ResourcesDataBank.Instance.ShopSheetMaterial, Main.m_uiCam, 8, 100, 1992, 1418, false, true, null);
		UiNotifications.m_spriteEngine4 = new FSpriteEngine(ResourcesDataBank.Instance.InGameShopSheetMaterial, Main.m_uiCam, 8, 200, 1024, 1024, false, true, null);
		UiNotifications.m_spriteEngine5 = new FSpriteEngine(ResourcesDataBank.Instance.MenuSheet4Material, Main.m_uiCam, 8, 100, 1024, 1024, true, true, new Vector3(0f, 0f, -0.1f), null);
		UiNotifications.popupOnScreen = false;
	}

	/// <summary>
	/// Every popup entity and MenuButton is created in this engine. It must be set before a popup
	/// is shown, and it has to be the engine in which those entity ids are later removed.
	/// </summary>
	public static void setEntityEngine(FEntityEngine entityEngine)
	{
		UiNotifications.m_entityEngine = entityEngine;
	}

	/// <summary>
	/// Each engine is checked for null, so this does nothing for engines that initAndLoadResources
	/// has not created yet.
	/// </summary>
	public static void updateVisuals()
	{
		if (UiNotifications.m_fontEngine != null)
		{
			UiNotifications.m_fontEngine.update();
		}
		if (UiNotifications.m_fontEngine2 != null)
		{
			UiNotifications.m_fontEngine2.update();
		}
		if (UiNotifications.m_spriteEngine2 != null)
		{
			UiNotifications.m_spriteEngine2.update();
		}
		if (UiNotifications.m_spriteEngine3 != null)
		{
			UiNotifications.m_spriteEngine3.update();
		}
		if (UiNotifications.m_spriteEngine4 != null)
		{
			UiNotifications.m_spriteEngine4.update();
		}
		if (UiNotifications.m_spriteEngine5 != null)
		{
			UiNotifications.m_spriteEngine5.update();
		}
	}

	/// <summary>
	/// Checks, case by case, whether the condition tied to the popup's action now holds. An action
	/// with no case, such as None, falls through to false. The call is not free of side effects:
	/// OpenShop can change the game state, and ShowRewards resets s_showTime. showPopupNotification
	/// also calls it before building, so an already satisfied action is never shown.
	/// </summary>
	private static bool HasActionPopupToBeRemoved(Popup p_popup)
	{
		if (p_popup.m_action == PopupAction.LaunchFlyingRabbit && Main.m_gameScene.m_flyingRabbid.m_hasBeenLaunched)
		{
			return true;
		}
		if (p_popup.m_action == PopupAction.Touch)
		{
			// A Touch popup closes on the first new touch or a buttonA press. The true argument is
			// passed the same way on every key check here.
			if (FTouchManager.getFirstTouchId(TouchPhase.Began) >= 0 || ControllerMapping.isKeyDown("buttonA", true))
			{
				return true;
			}
		}
		if (p_popup.m_action == PopupAction.RefillFuel && Main.m_gameScene.m_flyingRabbid.m_fuel > 0f)
		{
			return true;
		}
		if (p_popup.m_action == PopupAction.OpenShop)
		{
			// The popup closes once the gear state is current. When buttonX caused the match, this
			// method itself switches to that state, so the shop opens and the popup closes in the
			// same call.
			if (Main.m_gameScene.m_stateMachine.getCurrentState() == Main.m_gameScene.state_inGameGear || ControllerMapping.isKeyDown("buttonX", true))
			{
				if(ControllerMapping.isKeyDown("buttonX", true))
				{
					Main.m_gameScene.m_stateMachine.changeState(Main.m_gameScene.state_inGameGear);
				}
				return true;
			}
		}
		if (p_popup.m_action == PopupAction.UpgradeBat)
		{
			// A level of 50 also counts as done, so the popup closes there even when the level has
			// not risen above s_oldPowerLevel.
			if (Options.stat_powerLevel > UiNotifications.s_oldPowerLevel || Options.stat_powerLevel >= 50)
			{
				return true;
			}
		}
		// Requires state_game to be a GameState, as the cast would throw otherwise. A missing
		// boost panel counts as not shown.
		if (p_popup.m_action == PopupAction.OpenInGameShop && ((GameState)Main.m_gameScene.state_game).m_boostPanel != null && ((GameState)Main.m_gameScene.state_game).m_boostPanel.IsShown)
		{
			return true;
		}
		// Closes once the tracked purchase count exceeds the baseline taken before queuing. For
		// example, baseline 2 and count 3 close it.
		if (p_popup.m_action == PopupAction.BuyBoost && Options.tracking_shop_boughtBoostCount > UiNotifications.s_oldBoostCount)
		{
			return true;
		}
		if (p_popup.m_action == PopupAction.BuyBlackHole && Options.tracking_shop_boughtBlackHoleCount > UiNotifications.s_oldBlackHoleCount)
		{
			return true;
		}
		// These two close as soon as the menu is in any state other than the one named. If one is
		// queued while a different state is current, it is dropped at show time without ever
		// appearing.
		if (p_popup.m_action == PopupAction.UnlockPlanet && Main.m_menuScene.m_stateMachine.getCurrentState() != Main.m_menuScene.state_solarSystemSelect)
		{
			return true;
		}
		if (p_popup.m_action == PopupAction.UnlockMissions && Main.m_menuScene.m_stateMachine.getCurrentState() != Main.m_menuScene.state_missionSelect)
		{
			return true;
		}
		if (p_popup.m_action == PopupAction.ShowRewards)
		{
			// Closes on timeout, on a new touch or on buttonA. s_showTime goes back to 60 so the
			// next ShowRewards popup again lasts 60 calls. Example: with no input, the 60th
			// decrement in updateLogic brings it to 0 and that same call closes the popup.
			if (s_showTime <= 0 || FTouchManager.getFirstTouchId(TouchPhase.Began) >= 0 || ControllerMapping.isKeyDown("buttonA", true))
			{
				s_showTime = 60;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Has three branches. While a popup is up, it records clicks, applies the per-type close
	/// rules, toggles the loose string and animates pulsing sprites. With no popup and the timer at
	/// or below 0, it shows the oldest queued entry. Otherwise it counts the timer down by one.
	/// </summary>
	public static void updateLogic()
	{
		if (popupOnScreen)
		{
			if (button1 != null)
			{
				// These flags are recorded for every popup type before the switch, so buttonB or
				// the back key marks button1 as clicked, and buttonA marks button2, even for types
				// that close through other paths.
				if (button1.wasReleased || ControllerMapping.isKeyDown("buttonB", true) || Main.BACK_KEY_PRESSED)
				{
					ControllerMapping.isControllerBackKeyPressed = false;
					s_clickedButton1 = true;
				}
			}
			if (button2 != null)
			{
				if (button2.wasReleased || ControllerMapping.isKeyDown("buttonA", true))
				{
					s_clickedButton2 = true;
				}
			}
			if (button3 != null)
			{
				if (button3.wasReleased)
				{
					s_clickedButton3 = true;
				}
			}
			switch (popupType)
			{
			case PopupType.InAppPurchaseProcessing:
			case PopupType.LevelUnlock:
			case PopupType.Alert:
				// These types dereference button1 without a null check, so their layouts must
				// create it. Any of button1, buttonA, the close button, buttonB or back closes the
				// popup. resetInput is raised before removal as well.
				if (button1.wasReleased || ControllerMapping.isKeyDown("buttonA", true) || (s_closeButton != null && (s_closeButton.wasReleased || ControllerMapping.isKeyDown("buttonB", true) || Main.BACK_KEY_PRESSED)))
				{
					ControllerMapping.resetInput = true;
					removePopupNotification();
				}
				break;
			case PopupType.ExitConfirmation:
				// isOkPressed and isCancelPressed let other code confirm or cancel this dialog
				// without going through its buttons.
				if (button2.wasReleased || isOkPressed)
				{
					// Application.Quit is ignored inside the Unity editor, so there the dialog
					// stays up after OK. buttonA only sets the click flag above; it does not quit
					// unless it also releases button2.
					Application.Quit();
				}
				// Cancel comes from the close button, button1, the back key or isCancelPressed.
				// ControllerMapping.selectedButton is set to "m_playButton" here, replacing the
				// "button2" value that the controller branch of the layout set.
				if ((s_closeButton != null && (s_closeButton.wasReleased || Main.BACK_KEY_PRESSED)) || (button1 != null && (button1.wasReleased || Main.BACK_KEY_PRESSED) || isCancelPressed))
				{
					ControllerMapping.selectedButton = "m_playButton";
					isCancelPressed = false;
					removePopupNotification();
				}
				break;
			case PopupType.GearShopConfirmBuy:
			case PopupType.GreetingImage:
				// For GreetingImage, button1 is an invisible button with a 9999-unit touch area,
				// so a tap almost anywhere or buttonA dismisses the image.
				if (button1.wasReleased || ControllerMapping.isKeyDown("buttonA", true))
				{
					removePopupNotification();
				}
				break;
			case PopupType.TextWhileActionNotCompleted:
				// This case has no buttons. It only waits for HasActionPopupToBeRemoved. For
				// ShowRewards, each call also spends one tick of s_showTime.
				if(s_currentPopup.m_action == PopupAction.ShowRewards)
				{
					s_showTime--;
				}
				if (HasActionPopupToBeRemoved(s_currentPopup))
				{
					removePopupNotification();
				}
				break;
			case PopupType.Question:
				// The checks run in order, and removePopupNotification nulls the buttons, so after
				// the close button fires the later button checks see null and are skipped. A
				// second remove call in the same pass does nothing, because popupOnScreen is
				// already false. With the default action None, the final action check never
				// matches.
				if(s_closeButton != null && (s_closeButton.wasReleased || ControllerMapping.isKeyDown("buttonB", true) || Main.BACK_KEY_PRESSED))
				{
					removePopupNotification();
				}
				if (button1 != null && (button1.wasReleased || ControllerMapping.isKeyDown("buttonB", true) || Main.BACK_KEY_PRESSED))
				{
					s_clickedButton1 = true;
					removePopupNotification();
				}
				if (button2 != null && (button2.wasReleased || ControllerMapping.isKeyDown("buttonA", true)))
				{
					s_clickedButton2 = true;
					removePopupNotification();
				}
				if (HasActionPopupToBeRemoved(s_currentPopup))
				{
					removePopupNotification();
				}
				break;
			
			case PopupType.MissionUnlock2Choice:
				// buttonB triggers both the close button and button1. Whichever closes first wins,
				// but the flag set above the switch has already marked button1 as clicked. A close
				// through any flagged button keeps the panel entity for a following Question
				// popup.
				if(s_closeButton != null && (s_closeButton.wasReleased || ControllerMapping.isKeyDown("buttonB", true) || Main.BACK_KEY_PRESSED))
				{
					removePopupNotification();
				}
				if (button1 != null && (button1.wasReleased || ControllerMapping.isKeyDown("buttonB", true)))
				{
					s_clickedButton1 = true;
					removePopupNotification();
				}
				if (button2 != null && (button2.wasReleased || ControllerMapping.isKeyDown("buttonA", true)))
				{
					s_clickedButton2 = true;
					removePopupNotification();
				}
				if (button3 != null && button3.wasReleased)
				{
					s_clickedButton3 = true;
					removePopupNotification();
				}
				break;
			case PopupType.RemindBlackHole:
				if(s_closeButton != null && (s_closeButton.wasReleased || ControllerMapping.isKeyDown("buttonB", true) || Main.BACK_KEY_PRESSED))
				{
					removePopupNotification();
				}
				if (button1 != null && (button1.wasReleased || ControllerMapping.isKeyDown("buttonB", true)))
				{
					s_clickedButton1 = true;
					removePopupNotification();
				}
				if (button2 != null && (button2.wasReleased || ControllerMapping.isKeyDown("buttonA", true)))
				{
					// Both branches set the flag and close the popup. The title "Disable"
					// additionally opens the in-game gear state on shop category 2 after removal.
					if (s_currentPopup.title != "Disable")
					{
						s_clickedButton2 = true;
						removePopupNotification();
					}
					else
					{
						s_clickedButton2 = true;
						removePopupNotification();
						
						GearShop.m_selectedCategory = 2;
						Main.m_gameScene.m_stateMachine.changeState(Main.m_gameScene.state_inGameGear);
					}
				}
				break;
			case PopupType.DailyBonus:
				// DailyBonus has no close button. Only button1 or buttonB closes it, and both mark
				// button1 as clicked.
				if (button1 != null && (button1.wasReleased || ControllerMapping.isKeyDown("buttonB", true)))
				{
					s_clickedButton1 = true;
					removePopupNotification();
				}
				break;
			case PopupType.PromotionalPage:
				// Same close rules as the MissionUnlock2Choice case, without a third button.
				if(s_closeButton != null && (s_closeButton.wasReleased || ControllerMapping.isKeyDown("buttonB", true) || Main.BACK_KEY_PRESSED))
				{
					removePopupNotification();
				}
				if (button1 != null && (button1.wasReleased || ControllerMapping.isKeyDown("buttonB", true)))
				{
					s_clickedButton1 = true;
					removePopupNotification();
				}
				if (button2 != null && (button2.wasReleased || ControllerMapping.isKeyDown("buttonA", true)))
				{
					s_clickedButton2 = true;
					removePopupNotification();
				}
				break;
			case PopupType.CSPage:
				// CSPage has only the close button, so it closes through that button, buttonB or
				// the back key.
				if(s_closeButton != null && (s_closeButton.wasReleased || ControllerMapping.isKeyDown("buttonB", true) || Main.BACK_KEY_PRESSED))
				{
					removePopupNotification();
				}
				break;
			}
			if (s_textId != -1)
			{
				// The loose string stays visible only in state_game, state_tutImage, or the gear
				// state when the popup's action is UpgradeBat. In any other game state it is
				// hidden, not removed, so it comes back when one of those states returns.
				if (Main.m_gameScene.m_stateMachine.getCurrentState() != Main.m_gameScene.state_game && Main.m_gameScene.m_stateMachine.getCurrentState() != Main.m_gameScene.state_tutImage && (Main.m_gameScene.m_stateMachine.getCurrentState() != Main.m_gameScene.state_inGameGear || s_currentPopup.m_action != PopupAction.UpgradeBat))
				{
					UiNotifications.m_fontEngine.setStringVisibility(s_textId, false);
				}
				else
				{
					UiNotifications.m_fontEngine.setStringVisibility(s_textId, true);
				}
			}
			for (int i = 0; i < s_currentPopup.m_pulseEntityIds.Count; i++)
			{
				// The sine is mapped from -1..1 to 0..1 and lerped between the pulse bounds.
				// Example: when sin is 0 the factor is 0.5, giving scale 1.2, and a sprite
				// recorded at 0.5 is drawn at 0.6. Each sprite is scaled in its own engine by its
				// own id.
				float scale = Mathf.Lerp(s_spritePulseMinimumScale, s_spritePulseMaximumScale, (Mathf.Sin(Time.realtimeSinceStartup * s_spritePulseSpeed) + 1f) / 2f);
				s_currentPopup.m_pulseEntityEngines[i].setEntityPhysicalScale(s_currentPopup.m_pulseEntityIds[i], scale * s_pulsingSpriteOriginalScales[i]);
			}
			// Clears the back key flag on every pass while a popup is up, so a back press reaches
			// this popup and not the screen behind it.
			Main.BACK_KEY_PRESSED = false;
		}
		else if (UiNotifications.nextPopupTimer <= 0)
		{
			if (UiNotifications.popupQueueItems > 0)
			{
				// The oldest pending slot is the write position minus the pending count. Example:
				// with popupQueuePos 5 and 2 items, slots 3 and 4 are pending. This call reads
				// slot 3 and leaves 1 item, so the next read is slot 4.
				int queueIndex = ToolBox.getRolledValue(UiNotifications.popupQueuePos - UiNotifications.popupQueueItems, 0, UiNotifications.popupQueue.Length - 1);
				UiNotifications.popupQueueItems--;
				UiNotifications.showPopupNotification(UiNotifications.popupQueue[queueIndex]);
			}
		}
		else
		{
			UiNotifications.nextPopupTimer--;
		}
	}

	/// <summary>
	/// Queues a LevelUnlock popup with an OK label and no second button. The level id goes into val
	/// after queuing, because addPopupNotification resets val to 0. When the queue is full nothing
	/// is queued and the id is discarded.
	/// </summary>
	public static void addLevelUnlockNotification(string title, int levelId)
	{
		int queueIndex = UiNotifications.addPopupNotification(PopupType.LevelUnlock, title, string.Empty, Strings.get(StringID.OK), null, PopupAction.None, false);
		if (queueIndex >= 0)
		{
			UiNotifications.popupQueue[queueIndex].val = levelId;
		}
	}

	/// <summary>
	/// Queues a GreetingImage popup. Its image name is stored after queuing, because
	/// addPopupNotification clears imageFilename to null.
	/// </summary>
	public static void addGreeting(string imageFilename)
	{
		int queueIndex = UiNotifications.addPopupNotification(PopupType.GreetingImage, null, string.Empty, string.Empty, null, PopupAction.None, false);
		if (queueIndex >= 0)
		{
			UiNotifications.popupQueue[queueIndex].imageFilename = imageFilename;
		}
	}

	/// <summary>
	/// Queues a TextWhileActionNotCompleted popup that closes only when its action's condition
	/// holds. Box values left at -1 select the plain floating-text layout; a width and height of 0
	/// or more select the framed box.
	/// </summary>
	public static void AddTextUntilActionCompleted(string p_text, PopupAction p_action, bool p_pauseGame = false, List<int> p_pulseSpriteIds = null, List<FEntityEngine> p_pulseSpriteEngines = null, Popup.CallbackDelegate p_callback = null, float p_boxPositionX = -1, float p_boxPositionY = -1, float p_boxWidth = -1, float p_boxHeight = -1)
	{
		UiNotifications.addPopupNotification(PopupType.TextWhileActionNotCompleted, string.Empty, p_text, string.Empty, string.Empty, p_action, p_pauseGame, p_pulseSpriteIds, p_pulseSpriteEngines, p_callback, p_boxPositionX, p_boxPositionY, p_boxWidth, p_boxHeight);
	}

	/// <summary>
	/// Copies the arguments into the next free slot and returns its index, or -1 when all slots are
	/// pending. Nothing is built here: showPopupNotification builds the popup later from the slot,
	/// when updateLogic reaches it.
	/// </summary>
	public static int addPopupNotification(PopupType type, string title, string text, string button1Text, string button2Text, PopupAction p_action = PopupAction.None, bool p_pauseGame = false, List<int> p_pulseSpriteIds = null, List<FEntityEngine> p_pulseSpriteEngines = null, Popup.CallbackDelegate p_callback = null, float p_boxPositionX = -1, float p_boxPositionY = -1, float p_boxWidth = -1, float p_boxHeight = -1)
	{
		// resetInput is raised on every call, even when the queue is full and nothing is added.
		ControllerMapping.resetInput = true;
		int queueLength = UiNotifications.popupQueue.Length;
		if (UiNotifications.popupQueueItems < queueLength)
		{
			int queueIndex = UiNotifications.popupQueuePos;
			UiNotifications.popupQueue[queueIndex].type = type;
			UiNotifications.popupQueue[queueIndex].text = text;
			UiNotifications.popupQueue[queueIndex].title = title;
			UiNotifications.popupQueue[queueIndex].button1Text = button1Text;
			UiNotifications.popupQueue[queueIndex].button2Text = button2Text;
			UiNotifications.popupQueue[queueIndex].imageFilename = null;
			UiNotifications.popupQueue[queueIndex].val = 0;
			UiNotifications.popupQueue[queueIndex].m_action = p_action;
			UiNotifications.popupQueue[queueIndex].m_pauseGameWhileDisplayed = p_pauseGame;
			UiNotifications.popupQueue[queueIndex].m_boxPositionX = p_boxPositionX;
			UiNotifications.popupQueue[queueIndex].m_boxPositionY = p_boxPositionY;
			UiNotifications.popupQueue[queueIndex].m_boxWidth = p_boxWidth;
			UiNotifications.popupQueue[queueIndex].m_boxHeight = p_boxHeight;
			// A null list is replaced by an empty one so that the pulse loops can read Count. The
			// two lists are indexed together, so a caller must pass them with equal lengths and
			// matching order. The caller's List objects are stored by reference, not copied.
			if (p_pulseSpriteIds != null)
			{
				UiNotifications.popupQueue[queueIndex].m_pulseEntityIds = p_pulseSpriteIds;
			}
			else
			{
				UiNotifications.popupQueue[queueIndex].m_pulseEntityIds = new List<int>();
			}
			if (p_pulseSpriteEngines != null)
			{
				UiNotifications.popupQueue[queueIndex].m_pulseEntityEngines = p_pulseSpriteEngines;
			}
			else
			{
				UiNotifications.popupQueue[queueIndex].m_pulseEntityEngines = new List<FEntityEngine>();
			}
			UiNotifications.popupQueue[queueIndex].m_callback = p_callback;
			// The write position moves forward by one and goes through getRolledValue with bounds
			// 0 and Length-1. The read side in updateLogic uses the same call, so both sides map
			// positions onto the slots in the same way.
			UiNotifications.popupQueuePos = ToolBox.getRolledValue(UiNotifications.popupQueuePos + 1, 0, UiNotifications.popupQueue.Length - 1);
			UiNotifications.popupQueueItems++;
			return queueIndex;
		}
		return -1;
	}

	/// <summary>
	/// Builds the visuals for one entry according to its type, then commits it as the current
	/// popup: sound, state fields, optional game pause, pulse baselines, chrono and callback. Some
	/// paths return before the commit and leave nothing on screen: an action that is already done,
	/// a missing scene engine, or an unhandled type. It does nothing while a popup is up;
	/// updateLogic only calls it when none is.
	/// </summary>
	private static void showPopupNotification(Popup p_popup)
	{
		if (!UiNotifications.popupOnScreen)
		{
			// Click flags from the previous popup are cleared only here, which is why callers can
			// still read them between removal and the next show.
			UiNotifications.s_clickedButton1 = false;
			UiNotifications.s_clickedButton2 = false;
			UiNotifications.s_clickedButton3 = false;
			PopupType popupType = p_popup.type;
			string title = p_popup.title;
			string text = p_popup.text;
			string button1Text = p_popup.button1Text;
			string button2Text = p_popup.button2Text;
			string imageFilename = p_popup.imageFilename;
			int val = p_popup.val;
			Vector2 origin = Vector2.zero;
			// Only the plain-text TextWhileActionNotCompleted layout sets s_textId again. Every
			// other layout leaves it at -1, so updateLogic does not toggle text visibility for
			// them.
			s_textId = -1;
			if (popupType == PopupType.GreetingImage)
			{
				// The id stored here is replaced a few lines below by the entity built from the
				// sprite engine, once this one is removed.
				UiNotifications.popupEntityId = UiNotifications.m_entityEngine.addEntity(EntityType.UiElement, origin);
				// imageFilename must name a Texture2D that Resources.Load can find. Resources.Load
				// returns null otherwise, and the width read below would then throw.
				Texture2D texture2D = Resources.Load(imageFilename) as Texture2D;
				Material tutorialMaterial = ResourcesDataBank.Instance.TutorialMaterial;
				tutorialMaterial.mainTexture = texture2D;
				// A temporary sprite engine sized to the image draws it as one full-frame sprite.
				// createEntityFromEngineAndClear turns that sprite into an entity in
				// m_entityEngine, and the temporary engine is destroyed afterwards.
				FSpriteEngine fSpriteEngine = new FSpriteEngine(tutorialMaterial, Main.m_uiCam, 8, 10, texture2D.width, texture2D.height, true, false, null);
				fSpriteEngine.addSprite(Vector2.zero, new FFrame(0f, 0f, texture2D.width, texture2D.height));
				UiNotifications.m_entityEngine.removeEntity(UiNotifications.popupEntityId);
				UiNotifications.popupEntityId = fSpriteEngine.createEntityFromEngineAndClear(UiNotifications.m_entityEngine, Vector2.zero);
				fSpriteEngine.destroy();
				// button1 has a zero-size frame, so nothing is drawn, but its 9999-unit touch area
				// and order 1000 let a tap almost anywhere register as its release.
				UiNotifications.button1 = new MenuButton(new FFrame(0f, 0f, 0f, 0f), origin, 0.5f, UiNotifications.m_entityEngine, UiNotifications.m_spriteEngine2, FAlign.CENTER, FAlign.CENTER, false);
				UiNotifications.button1.setTouchArea(new Vector2(9999f, 9999f));
				UiNotifications.button1.setOrder(1000);
				// The touch rectangle of the image entity is five screens wide and high, so it
				// covers the screen wherever the image sits.
				UiNotifications.m_entityEngine.setEntityTouchRect(UiNotifications.popupEntityId, new Vector2(Screen.width * 5, Screen.height * 5), true);
				UiNotifications.m_entityEngine.setEntityOrder(UiNotifications.popupEntityId, 500f);
				UiNotifications.m_entityEngine.setEntityPhysicalScale(UiNotifications.popupEntityId, 0.5f * Main.m_globalSizeScale);
				// Visual scale starts at 0. Over 0.5 s the scale tween grows it to 1 with in_quad
				// easing while the rotation tween spins it through 720°, two full turns.
				UiNotifications.m_entityEngine.setEntityVisualScale(UiNotifications.popupEntityId, 0f);
				UiNotifications.m_entityEngine.addEntityTween(UiNotifications.popupEntityId, TweenProperty.scale, TweenStyle.in_quad, new Vector2(0f, 0f), new Vector2(1f, 0f), 0.5f, 0f);
				UiNotifications.m_entityEngine.addEntityTween(UiNotifications.popupEntityId, TweenProperty.local_rot, TweenStyle.linear, new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 720f), 0.5f, 0f);
			}
			else if (popupType == PopupType.TextWhileActionNotCompleted)
			{
				// If the action is already done, for example the fuel is already above 0 for
				// RefillFuel, the entry is dropped before any visuals are built.
				if (HasActionPopupToBeRemoved(p_popup))
				{
					return;
				}
				// A negative width or height selects a loose string with no frame. That path keeps
				// popupEntityId at -1, and m_fontEngine.clear() in removePopupNotification is what
				// removes the string.
				if (p_popup.m_boxWidth < 0 || p_popup.m_boxHeight < 0)
				{
					// Centred horizontally, 100 units below the origin times m_realGlobalScale, at
					// 0.55 times m_globalSizeScale.
					s_textId = UiNotifications.m_fontEngine.createString(text, new Vector2(0f, -100 * Main.m_realGlobalScale), 1.1f * Main.m_globalSizeScale * 0.5f, FAlign.CENTER, FAlign.CENTER);
					UiNotifications.popupEntityId = -1;
					UiNotifications.m_fontEngine.setStringColor(s_textId, s_textWhileActionNotCompletedColor);
				}
				else
				{
					FFrame topFrame = FrameData.get(SpriteFrame.UIBG_NOTICE_POPUP_TOP);
					FFrame backgroundFrame = FrameData.get(SpriteFrame.UIBG_NOTICE_POPUP_BACKGROUND);
					UiNotifications.popupEntityId = UiNotifications.m_entityEngine.addEntity(EntityType.UiElement, new Vector2(p_popup.m_boxPositionX, p_popup.m_boxPositionY));
					// The whole box entity is scaled so the top cap spans the requested width.
					// Example: a 400-wide cap and m_boxWidth 200 give desiredSize 0.5. All sprite
					// offsets below are then in unscaled frame units.
					float desiredSize = p_popup.m_boxWidth / topFrame.width;
					UiNotifications.m_entityEngine.setEntityPhysicalScale(UiNotifications.popupEntityId, desiredSize);
					FSpriteEngine spriteEngineToUse;
					// The frame pieces are drawn with the UI background engine of whichever scene
					// is current. Outside the game and menu scenes the build stops here with an
					// error, and the entry is dropped.
					if (Main.m_sceneManager.m_currentScene == Main.m_gameScene)
					{
						spriteEngineToUse = Main.m_gameScene.m_UIBackgroundSpriteEngine;
					}
					else if (Main.m_sceneManager.m_currentScene == Main.m_menuScene)
					{
						spriteEngineToUse = Main.m_menuScene.m_UIBackgroundSpriteEngine;
					}
					else
					{
						Debug.LogError("No sprite engine retrieved in current scene!");
						return;
					}
					
					// Starts from two caps in scaled height and adds middle sections until the box
					// is at least m_boxHeight tall. Example: cap height 40, section height 20,
					// desiredSize 0.5 and m_boxHeight 100 give 40, then 50 up to 100, so 6
					// sections.
					float currentSectionHeight = topFrame.height * 2 * desiredSize;
					int middleBackgroundSectionCount = 0;
					while (currentSectionHeight < p_popup.m_boxHeight)
					{
						currentSectionHeight += backgroundFrame.height * desiredSize;
						middleBackgroundSectionCount++;
					}
					
					// Starts at half of the total height in unscaled units and places each piece
					// at its centre while walking down. Continuing the example: yPosition is 100,
					// the top cap is at 80, the sections are at 50, 30, 10, -10, -30 and -50, and
					// the bottom cap is at -80. The box is therefore centred on the entity.
					float yPosition = currentSectionHeight / 2 / desiredSize;
					UiNotifications.m_entityEngine.createEntitySprite(UiNotifications.popupEntityId, spriteEngineToUse, new Vector2(0f, yPosition - topFrame.height / 2.0f), topFrame);
					yPosition -= topFrame.height;
					for (int i = 0; i < middleBackgroundSectionCount; i++)
					{
						UiNotifications.m_entityEngine.createEntitySprite(UiNotifications.popupEntityId, spriteEngineToUse, new Vector2(0f, yPosition - backgroundFrame.height / 2.0f), backgroundFrame);			
						yPosition -= backgroundFrame.height;
					}
					
					// The bottom cap is the same frame flipped vertically, which closes the box
					// symmetrically.
					topFrame.flipY = true;
					UiNotifications.m_entityEngine.createEntitySprite(UiNotifications.popupEntityId, spriteEngineToUse, new Vector2(0f, yPosition - topFrame.height / 2.0f), topFrame);
					yPosition -= topFrame.height;
					// The text is attached to the box entity, so the scale and margins are divided
					// by desiredSize to cancel the entity scale. Example: desiredSize 0.5 and
					// m_globalSizeScale 1 give text scale 1, which shows as 0.5.
					float scale = 0.5f / desiredSize * Main.m_globalSizeScale;
					float margins = 10.0f / desiredSize * Main.m_globalSizeScale;
					// Wrap width is the box width in unscaled units minus a margin on each side.
					// In the example that is 200 / 0.5 - 2 * 20 = 360.
					int fontEntityId = UiNotifications.m_fontEngine.createTextBox(p_popup.text, new Vector2(p_popup.m_boxPositionX, p_popup.m_boxPositionY), scale, FAlign.CENTER, FAlign.CENTER, p_popup.m_boxWidth / desiredSize - margins * 2, false);
					UiNotifications.m_entityEngine.addEntitySprite(UiNotifications.popupEntityId, fontEntityId, UiNotifications.m_fontEngine.m_spriteEngine, true);
				}
			}
			else if (popupType == PopupType.Alert)
			{
				// The Alert, LevelUnlock, ExitConfirmation, Question, MissionUnlock2Choice,
				// RemindBlackHole and PromotionalPage layouts share one frame: a dark overlay, a
				// panel that slides down, and a corner close button. They differ in the content
				// placed between these. If addEntity returns a negative id, nothing is built, but
				// the popup is still committed below.
				UiNotifications.popupEntityId = UiNotifications.m_entityEngine.addEntity(EntityType.UiElement, origin);
				if (UiNotifications.popupEntityId >= 0)
				{
					// The overlay frame is stretched to five screens each way and tinted black at
					// 70% alpha, so it dims everything behind the popup wherever the panel moves.
					int overlayId = UiNotifications.m_entityEngine.createEntitySprite(UiNotifications.popupEntityId, UiNotifications.m_spriteEngine2, Vector2.zero, FrameData.get(SpriteFrame.POPUP_BLACK_OVERLAY));
					UiNotifications.m_spriteEngine2.setSpriteDimensions(overlayId, Screen.width * 5, Screen.height * 5);
					UiNotifications.m_spriteEngine2.setSpriteColor(overlayId, new Color(0f, 0f, 0f, 0.7f), true);
					FFrame backgroundFrame = FrameData.get(SpriteFrame.POPUP_BACKGROUND);
					float scale = Main.m_globalSizeScale * 0.5f;
					// Starts the panel centre half a scaled panel height above half the screen
					// height. The slide moves it down by one full scaled height. Example: panel
					// height 600, m_globalSizeScale 1 and Screen.height 1080 give scale 0.5 and a
					// centre at 690 that ends at 390.
					Vector2 center = new Vector2(0f, backgroundFrame.height * 0.5f * scale + Screen.height * 0.5f);
					int backgroundId = UiNotifications.m_entityEngine.createEntitySprite(UiNotifications.popupEntityId, UiNotifications.m_spriteEngine2, center, backgroundFrame);
					UiNotifications.m_spriteEngine2.setSpriteScale(backgroundId, scale);
					Vector2 slide = new Vector2(0f, -backgroundFrame.height * scale);
					Vector2 originalPos = UiNotifications.m_spriteEngine2.m_sprites[backgroundId].globalPos;
					Vector2 endPos = (Vector2)UiNotifications.m_spriteEngine2.m_sprites[backgroundId].globalPos + slide;
					// Offset from the panel centre toward its upper right corner, in panel units,
					// so the close button stays in the same place on the panel at any scale.
					Vector2 closePos = new Vector2(258f, 155f) * scale + center;
					UiNotifications.s_closeButton = new MenuButton(FrameData.get(SpriteFrame.POPUP_CLOSE), origin + closePos, 0.5f, UiNotifications.m_entityEngine, UiNotifications.m_spriteEngine2, FAlign.CENTER, FAlign.CENTER, false);
					float fontScale = 1.1f * scale;
					Vector2 textPos = new Vector2(0f, center.y - 65f * scale);
					// The same text is drawn three times: black shifted up-left, white shifted
					// down-right, and the main purple text on top. Together they give an embossed
					// edge. Each layer is attached to the popup entity so it moves with the slide.
					int shadowTextId = UiNotifications.m_fontEngine.createTextBox(text, textPos + new Vector2(-1f, 1f), fontScale, FAlign.CENTER, FAlign.CENTER, 490f * scale, false);
					UiNotifications.m_entityEngine.addEntitySprite(UiNotifications.popupEntityId, shadowTextId, UiNotifications.m_fontEngine.m_spriteEngine, true);
					UiNotifications.m_fontEngine.setStringColor(shadowTextId, Color.black);
					int lightTextId = UiNotifications.m_fontEngine.createTextBox(text, textPos + new Vector2(1f, -1f), fontScale, FAlign.CENTER, FAlign.CENTER, 490f * scale, false);
					UiNotifications.m_entityEngine.addEntitySprite(UiNotifications.popupEntityId, lightTextId, UiNotifications.m_fontEngine.m_spriteEngine, true);
					UiNotifications.m_fontEngine.setStringColor(lightTextId, Color.white);
					int textId = UiNotifications.m_fontEngine.createTextBox(text, textPos, fontScale, FAlign.CENTER, FAlign.CENTER, 490f * scale, false);
					UiNotifications.m_entityEngine.addEntitySprite(UiNotifications.popupEntityId, textId, UiNotifications.m_fontEngine.m_spriteEngine, true);
					UiNotifications.m_fontEngine.setStringColor(textId, ToolBox.getDoubleColor(108, 0, 117, 255));
					// The tween lines at the end read button1 unconditionally, so this layout
					// expects a non-null button1Text.
					if (button1Text != null)
					{
						Vector2 buttonPos = center + new Vector2(0f, -248f) * scale;
						UiNotifications.button1 = new MenuButton(FrameData.get(SpriteFrame.POPUP_NEXT), origin + buttonPos, 0.5f, UiNotifications.m_entityEngine, UiNotifications.m_spriteEngine2, FAlign.CENTER, FAlign.CENTER, false);
						UiNotifications.button1.scaleTouchAreaBy(1.5f);
					}
					// The panel entity and each button are separate entities, so each is reset to
					// its start position and given the same 0.25 s ease_out_back slide after a
					// 0.125 s delay. This keeps them moving as one piece.
					UiNotifications.m_entityEngine.setEntityPosition(UiNotifications.popupEntityId, originalPos);
					UiNotifications.m_entityEngine.addEntityTween(UiNotifications.popupEntityId, TweenProperty.position, TweenStyle.ease_out_back, originalPos, endPos, 0.25f, 0.125f);
					UiNotifications.m_entityEngine.setEntityPosition(UiNotifications.s_closeButton.entityId, UiNotifications.s_closeButton.originalPosition);
					UiNotifications.m_entityEngine.addEntityTween(UiNotifications.s_closeButton.entityId, TweenProperty.position, TweenStyle.ease_out_back, UiNotifications.s_closeButton.originalPosition, UiNotifications.s_closeButton.originalPosition + slide, 0.25f, 0.125f);
					UiNotifications.m_entityEngine.setEntityPosition(UiNotifications.button1.entityId, UiNotifications.button1.originalPosition);
					UiNotifications.m_entityEngine.addEntityTween(UiNotifications.button1.entityId, TweenProperty.position, TweenStyle.ease_out_back, UiNotifications.button1.originalPosition, UiNotifications.button1.originalPosition + slide, 0.25f, 0.125f);
				}
			}
			else if (popupType == PopupType.LevelUnlock)
			{
				UiNotifications.popupEntityId = UiNotifications.m_entityEngine.addEntity(EntityType.UiElement, origin);
				if (UiNotifications.popupEntityId >= 0)
				{
					int overlayId = UiNotifications.m_entityEngine.createEntitySprite(UiNotifications.popupEntityId, UiNotifications.m_spriteEngine2, Vector2.zero, FrameData.get(SpriteFrame.POPUP_BLACK_OVERLAY));
					UiNotifications.m_spriteEngine2.setSpriteDimensions(overlayId, Screen.width * 5, Screen.height * 5);
					UiNotifications.m_spriteEngine2.setSpriteColor(overlayId, new Color(0f, 0f, 0f, 0.7f), true);
					FFrame backgroundFrame = FrameData.get(SpriteFrame.POPUP_BACKGROUND);
					float scale = Main.m_globalSizeScale * 0.5f;
					Vector2 center = new Vector2(0f, backgroundFrame.height * 0.5f * scale + Screen.height * 0.5f);
					int backgroundId = UiNotifications.m_entityEngine.createEntitySprite(UiNotifications.popupEntityId, UiNotifications.m_spriteEngine2, center, backgroundFrame);
					UiNotifications.m_spriteEngine2.setSpriteScale(backgroundId, scale);
					Vector2 slide = new Vector2(0f, -backgroundFrame.height * scale);
					Vector2 originalPos = UiNotifications.m_spriteEngine2.m_sprites[backgroundId].globalPos;
					Vector2 endPos = (Vector2)UiNotifications.m_spriteEngine2.m_sprites[backgroundId].globalPos + slide;
					Vector2 closePos = new Vector2(258f, 155f) * scale + center;
					UiNotifications.s_closeButton = new MenuButton(FrameData.get(SpriteFrame.POPUP_CLOSE), origin + closePos, 0.5f, UiNotifications.m_entityEngine, UiNotifications.m_spriteEngine2, FAlign.CENTER, FAlign.CENTER, false);
					float fontScale = 1.1f * scale;


					// The title sits 100 panel units above the centre. It uses the same
					// three-layer text, but its light layer is pink instead of white.
					Vector2 titlePos = new Vector2(0f, center.y + 100f * scale);
					int shadowTitleId = UiNotifications.m_fontEngine.createTextBox(title, titlePos + new Vector2(-1f, 1f), fontScale, FAlign.CENTER, FAlign.CENTER, 600f * scale, false);
					UiNotifications.m_entityEngine.addEntitySprite(UiNotifications.popupEntityId, shadowTitleId, UiNotifications.m_fontEngine.m_spriteEngine, true);
					UiNotifications.m_fontEngine.setStringColor(shadowTitleId, Color.black);
					int lightTitleId = UiNotifications.m_fontEngine.createTextBox(title, titlePos + new Vector2(1f, -1f), fontScale, FAlign.CENTER, FAlign.CENTER, 600f * scale, false);
					UiNotifications.m_entityEngine.addEntitySprite(UiNotifications.popupEntityId, lightTitleId, UiNotifications.m_fontEngine.m_spriteEngine, true);
					UiNotifications.m_fontEngine.setStringColor(lightTitleId, ToolBox.getDoubleColor(255, 161, 255, 255));
					int titleId = UiNotifications.m_fontEngine.createTextBox(title, titlePos, fontScale, FAlign.CENTER, FAlign.CENTER, 600f * scale, false);
					UiNotifications.m_entityEngine.addEntitySprite(UiNotifications.popupEntityId, titleId, UiNotifications.m_fontEngine.m_spriteEngine, true);
					UiNotifications.m_fontEngine.setStringColor(titleId, ToolBox.getDoubleColor(108, 0, 117, 255));
					// The planet icon comes from the game scene's HUD planet engine, so that
					// engine must exist even when the popup is shown elsewhere.
					FSpriteEngine hudPlanetsSpriteEngine = Main.m_gameScene.m_hudPlanetsSpriteEngine;
					int unlockBackgroundId = UiNotifications.m_entityEngine.createEntitySprite(UiNotifications.popupEntityId, UiNotifications.m_spriteEngine2, center + new Vector2(0f, -50f) * scale, FrameData.get(SpriteFrame.POPUP_LEVEL_UNLOCK_BG));
					// Order -10 on the backdrop, here and on the item icons in the other layouts,
					// presumably places it behind the planet and panel sprites drawn at the
					// default order.
					UiNotifications.m_spriteEngine2.setSpriteOrder(unlockBackgroundId, -10, false);
					UiNotifications.m_spriteEngine2.setSpriteScale(unlockBackgroundId, 1.2f * scale);
					// val picks the planet sprite (SOLAR_SYSTEM_INGAME_ICON_1 + val + 2) and its name
					// string (SOLAR_SYSTEM_1 + val), so a level id outside the planet range yields a
					// wrong or missing frame or string.
					int planetId = UiNotifications.m_entityEngine.createEntitySprite(UiNotifications.popupEntityId, hudPlanetsSpriteEngine, center + new Vector2(0f, -50f) * scale, FrameData.get(SpriteFrame.SOLAR_SYSTEM_INGAME_ICON_1 + val + 2));
					hudPlanetsSpriteEngine.setSpriteScale(planetId, scale);
					// The planet name is drawn in upper case with a drop shadow in the second
					// font, tilted by 5, and attached to the popup entity.
					int planetNameId = UiNotifications.m_fontEngine2.createDropShadowString(Strings.get(StringID.SOLAR_SYSTEM_1 + val).ToUpper(), center + new Vector2(4f, -164f) * scale, fontScale, Color.white, FAlign.CENTER, FAlign.CENTER);
					UiNotifications.m_fontEngine2.rotateString(planetNameId, 5f);
					UiNotifications.m_entityEngine.addEntitySprite(UiNotifications.popupEntityId, planetNameId, UiNotifications.m_fontEngine2.m_spriteEngine, false);
					if (button1Text != null)
					{
						Vector2 buttonPos = center + new Vector2(0f, -248f) * scale;
						UiNotifications.button1 = new MenuButton(FrameData.get(SpriteFrame.POPUP_OK), origin + buttonPos, 0.5f, UiNotifications.m_entityEngine, UiNotifications.m_spriteEngine2, FAlign.CENTER, FAlign.CENTER, false);
						UiNotifications.button1.scaleTouchAreaBy(1.5f);
					}
					UiNotifications.m_entityEngine.setEntityPosition(UiNotifications.popupEntityId, originalPos);
					UiNotifications.m_entityEngine.addEntityTween(UiNotifications.popupEntityId, TweenProperty.position, TweenStyle.ease_out_back, originalPos, endPos, 0.25f, 0.125f);
					UiNotifications.m_entityEngine.setEntityPosition(UiNotifications.s_closeButton.entityId, UiNotifications.s_closeButton.originalPosition);
					UiNotifications.m_entityEngine.addEntityTween(UiNotifications.s_closeButton.entityId, TweenProperty.position, TweenStyle.ease_out_back, UiNotifications.s_closeButton.originalPosition, UiNotifications.s_closeButton.originalPosition + slide, 0.25f, 0.125f);
					UiNotifications.m_entityEngine.setEntityPosition(UiNotifications.button1.entityId, UiNotifications.button1.originalPosition);
					UiNotifications.m_entityEngine.addEntityTween(UiNotifications.button1.entityId, TweenProperty.position, TweenStyle.ease_out_back, UiNotifications.button1.originalPosition, UiNotifications.button1.originalPosition + slide, 0.25f, 0.125f);
				}
			}
			else if (popupType == PopupType.ExitConfirmation)
			{
				// Same frame as Alert, with a cancel button on the left and an OK button on the
				// right. Its touch areas are left at factor 1, while the other dialogs enlarge
				// theirs to 1.5.
				UiNotifications.popupEntityId = UiNotifications.m_entityEngine.addEntity(EntityType.UiElement, origin);
				if (UiNotifications.popupEntityId >= 0)
				{
					int overlayId = UiNotifications.m_entityEngine.createEntitySprite(UiNotifications.popupEntityId, UiNotifications.m_spriteEngine2, Vector2.zero, FrameData.get(SpriteFrame.POPUP_BLACK_OVERLAY));
					UiNotifications.m_spriteEngine2.setSpriteDimensions(overlayId, Screen.width * 5, Screen.height * 5);
					UiNotifications.m_spriteEngine2.setSpriteColor(overlayId, new Color(0f, 0f, 0f, 0.7f), true);

					FFrame backgroundFrame = FrameData.get(SpriteFrame.POPUP_BACKGROUND);
					float scale = Main.m_globalSizeScale * 0.5f;
					Vector2 center = new Vector2(0f, backgroundFrame.height * 0.5f * scale + Screen.height * 0.5f);
					int backgroundId = UiNotifications.m_entityEngine.createEntitySprite(UiNotifications.popupEntityId, UiNotifications.m_spriteEngine2, center, backgroundFrame);
					UiNotifications.m_spriteEngine2.setSpriteScale(backgroundId, scale);

					Vector2 slide = new Vector2(0f, -backgroundFrame.height * scale);
					Vector2 originalPos = UiNotifications.m_spriteEngine2.m_sprites[backgroundId].globalPos;
					Vector2 endPos = (Vector2)UiNotifications.m_spriteEngine2.m_sprites[backgroundId].globalPos + slide;
					Vector2 closePos = new Vector2(258f, 155f) * scale + center;
					UiNotifications.s_closeButton = new MenuButton(FrameData.get(SpriteFrame.POPUP_CLOSE), origin + closePos, 0.5f, UiNotifications.m_entityEngine, UiNotifications.m_spriteEngine2, FAlign.CENTER, FAlign.CENTER, false);
					float fontScale = 1.1f * scale;

					Vector2 textPos = new Vector2(0f, center.y - 65f * scale);
					int shadowTextId = UiNotifications.m_fontEngine.createTextBox(text, textPos + new Vector2(-1f, 1f), fontScale, FAlign.CENTER, FAlign.CENTER, 490f * scale, false);
					UiNotifications.m_entityEngine.addEntitySprite(UiNotifications.popupEntityId, shadowTextId, UiNotifications.m_fontEngine.m_spriteEngine, true);
					UiNotifications.m_fontEngine.setStringColor(shadowTextId, Color.black);
					int lightTextId = UiNotifications.m_fontEngine.createTextBox(text, textPos + new Vector2(1f, -1f), fontScale, FAlign.CENTER, FAlign.CENTER, 490f * scale, false);
					UiNotifications.m_entityEngine.addEntitySprite(UiNotifications.popupEntityId, lightTextId, UiNotifications.m_fontEngine.m_spriteEngine, true);
					UiNotifications.m_fontEngine.setStringColor(lightTextId, Color.white);
					int textId = UiNotifications.m_fontEngine.createTextBox(text, textPos, fontScale, FAlign.CENTER, FAlign.CENTER, 490f * scale, false);
					UiNotifications.m_entityEngine.addEntitySprite(UiNotifications.popupEntityId, textId, UiNotifications.m_fontEngine.m_spriteEngine, true);
					UiNotifications.m_fontEngine.setStringColor(textId, ToolBox.getDoubleColor(108, 0, 117, 255));
					if (button1Text != null)
					{
						Vector2 cancelPos = center + new Vector2(-110f, -248f) * scale;
						UiNotifications.button1 = new MenuButton(FrameData.get(SpriteFrame.POPUP_CANCEL), origin + cancelPos, 0.5f, UiNotifications.m_entityEngine, UiNotifications.m_spriteEngine2, FAlign.CENTER, FAlign.CENTER, false);
						UiNotifications.button1.scaleTouchAreaBy(1f);
						// With a controller connected, both buttons get highlighted pressed
						// frames.
						if (ControllerMapping.isControllerConnected() && UiNotifications.button1 != null)
						{
							button1.setPressedFrame(FrameData.get(SpriteFrame.CANCEL_BUTTON_HIGHLIGHTED));
						}
					}
					if (button2Text != null)
					{
						Vector2 okPos = center + new Vector2(120f, -248f) * scale;
						UiNotifications.button2 = new MenuButton(FrameData.get(SpriteFrame.POPUP_OK), origin + okPos, 0.5f, UiNotifications.m_entityEngine, UiNotifications.m_spriteEngine2, FAlign.CENTER, FAlign.CENTER, false);
						
						if (ControllerMapping.isControllerConnected() && UiNotifications.button2 != null)
						{
							button2.setPressedFrame(FrameData.get(SpriteFrame.OK_BUTTON_HIGHLIGHTED));
						}
						UiNotifications.button2.scaleTouchAreaBy(1f);
					}
					UiNotifications.m_entityEngine.setEntityPosition(UiNotifications.popupEntityId, originalPos);
					UiNotifications.m_entityEngine.addEntityTween(UiNotifications.popupEntityId, TweenProperty.position, TweenStyle.ease_out_back, originalPos, endPos, 0.25f, 0.125f);
					UiNotifications.m_entityEngine.setEntityPosition(UiNotifications.s_closeButton.entityId, UiNotifications.s_closeButton.originalPosition);
					UiNotifications.m_entityEngine.addEntityTween(UiNotifications.s_closeButton.entityId, TweenProperty.position, TweenStyle.ease_out_back, UiNotifications.s_closeButton.originalPosition, UiNotifications.s_closeButton.originalPosition + slide, 0.25f, 0.125f);
					UiNotifications.m_entityEngine.setEntityPosition(UiNotifications.button1.entityId, UiNotifications.button1.originalPosition);
					UiNotifications.m_entityEngine.addEntityTween(UiNotifications.button1.entityId, TweenProperty.position, TweenStyle.ease_out_back, UiNotifications.button1.originalPosition, UiNotifications.button1.originalPosition + slide, 0.25f, 0.125f);
					UiNotifications.m_entityEngine.setEntityPosition(UiNotifications.button2.entityId, UiNotifications.button2.originalPosition);
					UiNotifications.m_entityEngine.addEntityTween(UiNotifications.button2.entityId, TweenProperty.position, TweenStyle.ease_out_back, UiNotifications.button2.originalPosition, UiNotifications.button2.originalPosition + slide, 0.25f, 0.125f);
					// With a controller connected, the OK button is enlarged, given a highlighted
					// background, and named in selectedButton, so it starts as the focused choice.
					if (ControllerMapping.isControllerConnected())
					{
						button2.setScale(0.6f);
						button2.setHighlightedBackground(true);
						ControllerMapping.selectedButton = "button2";
					}
				}
			}
			else if (popupType == PopupType.Question)
			{
				// Same frame and buttons as ExitConfirmation, with 1.5 touch areas and smaller
				// text. The text is shifted up to leave room for an optional title.
				UiNotifications.popupEntityId = UiNotifications.m_entityEngine.addEntity(EntityType.UiElement, origin);
				if (UiNotifications.popupEntityId >= 0)
				{
					int overlayId = UiNotifications.m_entityEngine.createEntitySprite(UiNotifications.popupEntityId, UiNotifications.m_spriteEngine2, Vector2.zero, FrameData.get(SpriteFrame.POPUP_BLACK_OVERLAY));
					UiNotifications.m_spriteEngine2.setSpriteDimensions(overlayId, Screen.width * 5, Screen.height * 5);
					UiNotifications.m_spriteEngine2.setSpriteColor(overlayId, new Color(0f, 0f, 0f, 0.7f), true);
					FFrame backgroundFrame = FrameData.get(SpriteFrame.POPUP_BACKGROUND);
					float scale = Main.m_globalSizeScale * 0.5f;
					Vector2 center = new Vector2(0f, backgroundFrame.height * 0.5f * scale + Screen.height * 0.5f);
					int backgroundId = UiNotifications.m_entityEngine.createEntitySprite(UiNotifications.popupEntityId, UiNotifications.m_spriteEngine2, center, backgroundFrame);
					UiNotifications.m_spriteEngine2.setSpriteScale(backgroundId, scale);
					Vector2 slide = new Vector2(0f, -backgroundFrame.height * scale);
					Vector2 originalPos = UiNotifications.m_spriteEngine2.m_sprites[backgroundId].globalPos;
					Vector2 endPos = (Vector2)UiNotifications.m_spriteEngine2.m_sprites[backgroundId].globalPos + slide;
					Vector2 closePos = new Vector2(258f, 155f) * scale + center;
					UiNotifications.s_closeButton = new MenuButton(FrameData.get(SpriteFrame.POPUP_CLOSE), origin + closePos, 0.5f, UiNotifications.m_entityEngine, UiNotifications.m_spriteEngine2, FAlign.CENTER, FAlign.CENTER, false);
					// A non-empty title is folded into the body text, followed by a blank line, so
					// title and body wrap as one text box.
					if(title != string.Empty)
					{
						text = title+"\n\n"+text;
					}
					float fontScale = 0.8f * scale;
					Vector2 textPos = new Vector2(0f, center.y - 50f * scale);
					int shadowTextId = UiNotifications.m_fontEngine.createTextBox(text, textPos + new Vector2(-1f, 1f), fontScale, FAlign.CENTER, FAlign.CENTER, 500f * scale, false);
					UiNotifications.m_entityEngine.addEntitySprite(UiNotifications.popupEntityId, shadowTextId, UiNotifications.m_fontEngine.m_spriteEngine, true);
					UiNotifications.m_fontEngine.setStringColor(shadowTextId, Color.black);
					int lightTextId = UiNotifications.m_fontEngine.createTextBox(text, textPos + new Vector2(1f, -1f), fontScale, FAlign.CENTER, FAlign.CENTER, 500f * scale, false);
					UiNotifications.m_entityEngine.addEntitySprite(UiNotifications.popupEntityId, lightTextId, UiNotifications.m_fontEngine.m_spriteEngine, true);
					UiNotifications.m_fontEngine.setStringColor(lightTextId, Color.white);
					int textId = UiNotifications.m_fontEngine.createTextBox(text, textPos, fontScale, FAlign.CENTER, FAlign.CENTER, 500f * scale, false);
					UiNotifications.m_entityEngine.addEntitySprite(UiNotifications.popupEntityId, textId, UiNotifications.m_fontEngine.m_spriteEngine, true);
					UiNotifications.m_fontEngine.setStringColor(textId, ToolBox.getDoubleColor(108, 0, 117, 255));
					if (button1Text != null)
					{
						Vector2 cancelPos = center + new Vector2(-110f, -248f) * scale;
						UiNotifications.button1 = new MenuButton(FrameData.get(SpriteFrame.POPUP_CANCEL), origin + cancelPos, 0.5f, UiNotifications.m_entityEngine, UiNotifications.m_spriteEngine2, FAlign.CENTER, FAlign.CENTER, false);
						UiNotifications.button1.scaleTouchAreaBy(1.5f);
					}
					if (button2Text != null)
					{
						Vector2 okPos = center + new Vector2(120f, -248f) * scale;
						UiNotifications.button2 = new MenuButton(FrameData.get(SpriteFrame.POPUP_OK), origin + okPos, 0.5f, UiNotifications.m_entityEngine, UiNotifications.m_spriteEngine2, FAlign.CENTER, FAlign.CENTER, false);
						UiNotifications.button2.scaleTouchAreaBy(1.5f);
					}
					UiNotifications.m_entityEngine.setEntityPosition(UiNotifications.popupEntityId, originalPos);
					UiNotifications.m_entityEngine.addEntityTween(UiNotifications.popupEntityId, TweenProperty.position, TweenStyle.ease_out_back, originalPos, endPos, 0.25f, 0.125f);
					UiNotifications.m_entityEngine.setEntityPosition(UiNotifications.s_closeButton.entityId, UiNotifications.s_closeButton.originalPosition);
					UiNotifications.m_entityEngine.addEntityTween(UiNotifications.s_closeButton.entityId, TweenProperty.position, TweenStyle.ease_out_back, UiNotifications.s_closeButton.originalPosition, UiNotifications.s_closeButton.originalPosition + slide, 0.25f, 0.125f);
					UiNotifications.m_entityEngine.setEntityPosition(UiNotifications.button1.entityId, UiNotifications.button1.originalPosition);
					UiNotifications.m_entityEngine.addEntityTween(UiNotifications.button1.entityId, TweenProperty.position, TweenStyle.ease_out_back, UiNotifications.button1.originalPosition, UiNotifications.button1.originalPosition + slide, 0.25f, 0.125f);
					UiNotifications.m_entityEngine.setEntityPosition(UiNotifications.button2.entityId, UiNotifications.button2.originalPosition);
					UiNotifications.m_entityEngine.addEntityTween(UiNotifications.button2.entityId, TweenProperty.position, TweenStyle.ease_out_back, UiNotifications.button2.originalPosition, UiNotifications.button2.originalPosition + slide, 0.25f, 0.125f);
				}
			}
			else if (popupType == PopupType.MissionUnlock2Choice)
			{
				// Same frame as Question, but its two buttons are shop-style buttons in
				// m_spriteEngine3. Each has an outlined label and a lock icon on top. When a
				// button closes it, removePopupNotification keeps the panel entity for the next
				// Question.
				UiNotifications.popupEntityId = UiNotifications.m_entityEngine.addEntity(EntityType.UiElement, origin);
				if (UiNotifications.popupEntityId >= 0)
				{
					int overlayId = UiNotifications.m_entityEngine.createEntitySprite(UiNotifications.popupEntityId, UiNotifications.m_spriteEngine2, Vector2.zero, FrameData.get(SpriteFrame.POPUP_BLACK_OVERLAY));
					UiNotifications.m_spriteEngine2.setSpriteDimensions(overlayId, Screen.width * 5, Screen.height * 5);
					UiNotifications.m_spriteEngine2.setSpriteColor(overlayId, new Color(0f, 0f, 0f, 0.7f), true);
					FFrame backgroundFrame = FrameData.get(SpriteFrame.POPUP_BACKGROUND);
					float scale = Main.m_globalSizeScale * 0.5f;
					Vector2 center = new Vector2(0f, backgroundFrame.height * 0.5f * scale + Screen.height * 0.5f);
					int backgroundId = UiNotifications.m_entityEngine.createEntitySprite(UiNotifications.popupEntityId, UiNotifications.m_spriteEngine2, center, backgroundFrame);
					UiNotifications.m_spriteEngine2.setSpriteScale(backgroundId, scale);
					Vector2 slide = new Vector2(0f, -backgroundFrame.height * scale);
					Vector2 originalPos = UiNotifications.m_spriteEngine2.m_sprites[backgroundId].globalPos;
					Vector2 endPos = (Vector2)UiNotifications.m_spriteEngine2.m_sprites[backgroundId].globalPos + slide;
					Vector2 closePos = new Vector2(258f, 155f) * scale + center;
					UiNotifications.s_closeButton = new MenuButton(FrameData.get(SpriteFrame.POPUP_CLOSE), origin + closePos, 0.5f, UiNotifications.m_entityEngine, UiNotifications.m_spriteEngine2, FAlign.CENTER, FAlign.CENTER, false);
					if(title != string.Empty)
					{
						text = title+"\n\n"+text;
					}
					float fontScale = 0.8f * scale;
					Vector2 textPos = new Vector2(0f, center.y - 20f * scale);
					int shadowTextId = UiNotifications.m_fontEngine.createTextBox(text, textPos + new Vector2(-1f, 1f), fontScale, FAlign.CENTER, FAlign.CENTER, 500f * scale, false);
					UiNotifications.m_entityEngine.addEntitySprite(UiNotifications.popupEntityId, shadowTextId, UiNotifications.m_fontEngine.m_spriteEngine, true);
					UiNotifications.m_fontEngine.setStringColor(shadowTextId, Color.black);
					int lightTextId = UiNotifications.m_fontEngine.createTextBox(text, textPos + new Vector2(1f, -1f), fontScale, FAlign.CENTER, FAlign.CENTER, 500f * scale, false);
					UiNotifications.m_entityEngine.addEntitySprite(UiNotifications.popupEntityId, lightTextId, UiNotifications.m_fontEngine.m_spriteEngine, true);
					UiNotifications.m_fontEngine.setStringColor(lightTextId, Color.white);
					int textId = UiNotifications.m_fontEngine.createTextBox(text, textPos, fontScale, FAlign.CENTER, FAlign.CENTER, 500f * scale, false);
					UiNotifications.m_entityEngine.addEntitySprite(UiNotifications.popupEntityId, textId, UiNotifications.m_fontEngine.m_spriteEngine, true);
					UiNotifications.m_fontEngine.setStringColor(textId, ToolBox.getDoubleColor(108, 0, 117, 255));
					if (button1Text != null)
					{
						Vector2 leftButtonPos = center + new Vector2(-110f, -248f) * scale;
						// Positioned like the cancel button of the other dialogs. Its label,
						// however, is the caller's button1Text and not a fixed frame.
						UiNotifications.button1 = new MenuButton(FrameData.get(SpriteFrame.SHOP_BUY_COINS_BUTTON), origin + leftButtonPos, 0.5f, UiNotifications.m_entityEngine, UiNotifications.m_spriteEngine3, FAlign.CENTER, FAlign.CENTER, false);
						int labelId = UiNotifications.button1.addText(button1Text, new Vector2(0f, 0f) * Main.m_globalSizeScale, Main.m_globalSizeScale * 0.7f, UiNotifications.m_fontEngine2, FAlign.CENTER, FAlign.CENTER);
						UiNotifications.m_fontEngine2.setStringColor(labelId, UiNotifications.s_textMissionUnlockWhen3StarColor);
						// The fill label is raised to order 1000, while the four outline copies
						// below keep their default order.
						UiNotifications.m_fontEngine2.m_spriteEngine.setSpriteOrder(labelId, 1000, false);
						float edgeOffset = 2f;
						// Four copies in the edge colour, each shifted by 2 units times
						// m_globalSizeScale right, up, left and down, form an outline around the
						// fill label.
						int edgeRightId = UiNotifications.button1.addText(button1Text, new Vector2(edgeOffset, 0f) * Main.m_globalSizeScale, Main.m_globalSizeScale * 0.7f, UiNotifications.m_fontEngine2, FAlign.CENTER, FAlign.CENTER);
						UiNotifications.m_fontEngine2.setStringColor(edgeRightId, UiNotifications.s_textMissionUnlockWhen3StarEdgeColor);
						int edgeTopId = UiNotifications.button1.addText(button1Text, new Vector2(0f, edgeOffset) * Main.m_globalSizeScale, Main.m_globalSizeScale * 0.7f, UiNotifications.m_fontEngine2, FAlign.CENTER, FAlign.CENTER);
						UiNotifications.m_fontEngine2.setStringColor(edgeTopId, UiNotifications.s_textMissionUnlockWhen3StarEdgeColor);
						int edgeLeftId = UiNotifications.button1.addText(button1Text, new Vector2(-edgeOffset, 0f) * Main.m_globalSizeScale, Main.m_globalSizeScale * 0.7f, UiNotifications.m_fontEngine2, FAlign.CENTER, FAlign.CENTER);
						UiNotifications.m_fontEngine2.setStringColor(edgeLeftId, UiNotifications.s_textMissionUnlockWhen3StarEdgeColor);
						int edgeBottomId = UiNotifications.button1.addText(button1Text, new Vector2(0f, -edgeOffset) * Main.m_globalSizeScale, Main.m_globalSizeScale * 0.7f, UiNotifications.m_fontEngine2, FAlign.CENTER, FAlign.CENTER);
						UiNotifications.m_fontEngine2.setStringColor(edgeBottomId, UiNotifications.s_textMissionUnlockWhen3StarEdgeColor);
						UiNotifications.button1.scaleTouchAreaBy(1.5f);
						FFrame lockFrame = FrameData.get(SpriteFrame.LOCK_ICON);
						Vector2 lockPos = new Vector2(0f, 0f);
						// The lock icon is centred on the button at order 1000 and scale 0.7.
						UiNotifications.button1.addImage(lockFrame, lockPos, 0.7f, 1000);
					}
					if (button2Text != null)
					{
						Vector2 rightButtonPos = center + new Vector2(120f, -248f) * scale;
						UiNotifications.button2 = new MenuButton(FrameData.get(SpriteFrame.SHOP_BUY_COINS_BUTTON), origin + rightButtonPos, 0.5f, UiNotifications.m_entityEngine, UiNotifications.m_spriteEngine3, FAlign.CENTER, FAlign.CENTER, false);
						int labelId = UiNotifications.button2.addText(button2Text, new Vector2(0f, 0f) * Main.m_globalSizeScale, Main.m_globalSizeScale * 0.7f, UiNotifications.m_fontEngine2, FAlign.CENTER, FAlign.CENTER);
						UiNotifications.m_fontEngine2.setStringColor(labelId, UiNotifications.s_textMissionUnlockWhen3StarColor);
						UiNotifications.m_fontEngine2.m_spriteEngine.setSpriteOrder(labelId, 1000, false);
						float edgeOffset = 2f;
						int edgeRightId = UiNotifications.button2.addText(button2Text, new Vector2(edgeOffset, 0f) * Main.m_globalSizeScale, Main.m_globalSizeScale * 0.7f, UiNotifications.m_fontEngine2, FAlign.CENTER, FAlign.CENTER);
						UiNotifications.m_fontEngine2.setStringColor(edgeRightId, UiNotifications.s_textMissionUnlockWhen3StarEdgeColor);
						int edgeTopId = UiNotifications.button2.addText(button2Text, new Vector2(0f, edgeOffset) * Main.m_globalSizeScale, Main.m_globalSizeScale * 0.7f, UiNotifications.m_fontEngine2, FAlign.CENTER, FAlign.CENTER);
						UiNotifications.m_fontEngine2.setStringColor(edgeTopId, UiNotifications.s_textMissionUnlockWhen3StarEdgeColor);
						int edgeLeftId = UiNotifications.button2.addText(button2Text, new Vector2(-edgeOffset, 0f) * Main.m_globalSizeScale, Main.m_globalSizeScale * 0.7f, UiNotifications.m_fontEngine2, FAlign.CENTER, FAlign.CENTER);
						UiNotifications.m_fontEngine2.setStringColor(edgeLeftId, UiNotifications.s_textMissionUnlockWhen3StarEdgeColor);
						int edgeBottomId = UiNotifications.button2.addText(button2Text, new Vector2(0f, -edgeOffset) * Main.m_globalSizeScale, Main.m_globalSizeScale * 0.7f, UiNotifications.m_fontEngine2, FAlign.CENTER, FAlign.CENTER);
						UiNotifications.m_fontEngine2.setStringColor(edgeBottomId, UiNotifications.s_textMissionUnlockWhen3StarEdgeColor);
						UiNotifications.button2.scaleTouchAreaBy(1.5f);
						FFrame lockFrame = FrameData.get(SpriteFrame.LOCK_ICON);
						Vector2 lockPos = new Vector2(0f, 0f);
						UiNotifications.button2.addImage(lockFrame, lockPos, 0.7f, 1000);
					}
					UiNotifications.m_entityEngine.setEntityPosition(UiNotifications.popupEntityId, originalPos);
					UiNotifications.m_entityEngine.addEntityTween(UiNotifications.popupEntityId, TweenProperty.position, TweenStyle.ease_out_back, originalPos, endPos, 0.25f, 0.125f);
					UiNotifications.m_entityEngine.setEntityPosition(UiNotifications.s_closeButton.entityId, UiNotifications.s_closeButton.originalPosition);
					UiNotifications.m_entityEngine.addEntityTween(UiNotifications.s_closeButton.entityId, TweenProperty.position, TweenStyle.ease_out_back, UiNotifications.s_closeButton.originalPosition, UiNotifications.s_closeButton.originalPosition + slide, 0.25f, 0.125f);
					UiNotifications.m_entityEngine.setEntityPosition(UiNotifications.button1.entityId, UiNotifications.button1.originalPosition);
					UiNotifications.m_entityEngine.addEntityTween(UiNotifications.button1.entityId, TweenProperty.position, TweenStyle.ease_out_back, UiNotifications.button1.originalPosition, UiNotifications.button1.originalPosition + slide, 0.25f, 0.125f);
					UiNotifications.m_entityEngine.setEntityPosition(UiNotifications.button2.entityId, UiNotifications.button2.originalPosition);
					UiNotifications.m_entityEngine.addEntityTween(UiNotifications.button2.entityId, TweenProperty.position, TweenStyle.ease_out_back, UiNotifications.button2.originalPosition, UiNotifications.button2.originalPosition + slide, 0.25f, 0.125f);
				}
			}
			else if (popupType == PopupType.RemindBlackHole)
			{
				// This frame adds a black hole item icon, the caller's text above it, a fixed
				// description below it, a cancel button and a buy button showing the caller's
				// button2Text. A coin counter is also placed on screen while the popup is up.
				UiNotifications.popupEntityId = UiNotifications.m_entityEngine.addEntity(EntityType.UiElement, origin);
				if (UiNotifications.popupEntityId >= 0)
				{
					// The coin counter is built in the game scene's UI engines, not in this
					// class's engines, and starts from the coins earned in the current mission. It
					// sits a fixed distance in from the upper right at half the screen size.
					m_coinCounter = new CoinCounter(new Vector2(Screen.width * 0.5f - 75f * Main.m_globalSizeScale, Screen.height * 0.5f - 18f * Main.m_globalSizeScale), Main.m_gameScene.m_uiEntityEngine, Main.m_gameScene.m_uiSpriteEngine, Main.m_fontEngineSmall, 0.25f, Main.m_gameScene.m_shopSpriteEngine, Main.m_gameScene.m_missionCoinsEarned);
					int overlayId = UiNotifications.m_entityEngine.createEntitySprite(UiNotifications.popupEntityId, UiNotifications.m_spriteEngine2, Vector2.zero, FrameData.get(SpriteFrame.POPUP_BLACK_OVERLAY));
					UiNotifications.m_spriteEngine2.setSpriteDimensions(overlayId, Screen.width * 5, Screen.height * 5);
					UiNotifications.m_spriteEngine2.setSpriteColor(overlayId, new Color(0f, 0f, 0f, 0.7f), true);
					FFrame backgroundFrame = FrameData.get(SpriteFrame.POPUP_BACKGROUND);
					float scale = Main.m_globalSizeScale * 0.5f;
					Vector2 center = new Vector2(0f, backgroundFrame.height * 0.5f * scale + Screen.height * 0.5f);
					int backgroundId = UiNotifications.m_entityEngine.createEntitySprite(UiNotifications.popupEntityId, UiNotifications.m_spriteEngine2, center, backgroundFrame);
					UiNotifications.m_spriteEngine2.setSpriteScale(backgroundId, scale);
					Vector2 slide = new Vector2(0f, -backgroundFrame.height * scale);
					Vector2 originalPos = UiNotifications.m_spriteEngine2.m_sprites[backgroundId].globalPos;
					Vector2 endPos = (Vector2)UiNotifications.m_spriteEngine2.m_sprites[backgroundId].globalPos + slide;
					Vector2 closePos = new Vector2(258f, 155f) * scale + center;
					UiNotifications.s_closeButton = new MenuButton(FrameData.get(SpriteFrame.POPUP_CLOSE), origin + closePos, 0.5f, UiNotifications.m_entityEngine, UiNotifications.m_spriteEngine2, FAlign.CENTER, FAlign.CENTER, false);

					int blackHoleEntityId = UiNotifications.m_entityEngine.createEntitySprite(UiNotifications.popupEntityId, UiNotifications.m_spriteEngine4, center + new Vector2(0f, -50f) * scale, FrameData.get(SpriteFrame.IGS_ITEM_BLACK_HOLE));
					UiNotifications.m_spriteEngine4.setSpriteOrder(blackHoleEntityId, -10, false);
					UiNotifications.m_spriteEngine4.setSpriteScale(blackHoleEntityId, 1.2f * scale);
					// The title "Disable" is never shown. It only marks the variant whose buy
					// button also opens the gear shop; see updateLogic.
					if(title != string.Empty && title != "Disable")
					{
						text = title+"\n\n"+text;
					}
					float fontScale = 0.8f * scale;
					// The text block sits 50 panel units above the centre and 10 units to the
					// right. The description uses the same three layers 150 units below the
					// centre.
					Vector2 textPos = new Vector2(10f, center.y + 50f * scale);
					int shadowTextId = UiNotifications.m_fontEngine.createTextBox(text, textPos + new Vector2(-1f, 1f), fontScale, FAlign.CENTER, FAlign.CENTER, 500f * scale, false);
					UiNotifications.m_entityEngine.addEntitySprite(UiNotifications.popupEntityId, shadowTextId, UiNotifications.m_fontEngine.m_spriteEngine, true);
					UiNotifications.m_fontEngine.setStringColor(shadowTextId, Color.black);
					int lightTextId = UiNotifications.m_fontEngine.createTextBox(text, textPos + new Vector2(1f, -1f), fontScale, FAlign.CENTER, FAlign.CENTER, 500f * scale, false);
					UiNotifications.m_entityEngine.addEntitySprite(UiNotifications.popupEntityId, lightTextId, UiNotifications.m_fontEngine.m_spriteEngine, true);
					UiNotifications.m_fontEngine.setStringColor(lightTextId, Color.white);
					int textId = UiNotifications.m_fontEngine.createTextBox(text, textPos, fontScale, FAlign.CENTER, FAlign.CENTER, 500f * scale, false);
					UiNotifications.m_entityEngine.addEntitySprite(UiNotifications.popupEntityId, textId, UiNotifications.m_fontEngine.m_spriteEngine, true);
					UiNotifications.m_fontEngine.setStringColor(textId, ToolBox.getDoubleColor(108, 0, 117, 255));

					string blackHoleDescription = Strings.get(StringID.IGS_ITEM_BLACK_HOLE_DESCRIPTION);
					Vector2 descriptionPos = new Vector2(0f, center.y - 150f * scale);
					int shadowDescriptionId = UiNotifications.m_fontEngine.createTextBox(blackHoleDescription, descriptionPos + new Vector2(-1f, 1f), fontScale, FAlign.CENTER, FAlign.CENTER, 500f * scale, false);
					UiNotifications.m_entityEngine.addEntitySprite(UiNotifications.popupEntityId, shadowDescriptionId, UiNotifications.m_fontEngine.m_spriteEngine, true);
					UiNotifications.m_fontEngine.setStringColor(shadowDescriptionId, Color.black);
					int lightDescriptionId = UiNotifications.m_fontEngine.createTextBox(blackHoleDescription, descriptionPos + new Vector2(1f, -1f), fontScale, FAlign.CENTER, FAlign.CENTER, 500f * scale, false);
					UiNotifications.m_entityEngine.addEntitySprite(UiNotifications.popupEntityId, lightDescriptionId, UiNotifications.m_fontEngine.m_spriteEngine, true);
					UiNotifications.m_fontEngine.setStringColor(lightDescriptionId, Color.white);
					int descriptionId = UiNotifications.m_fontEngine.createTextBox(blackHoleDescription, descriptionPos, fontScale, FAlign.CENTER, FAlign.CENTER, 500f * scale, false);
					UiNotifications.m_entityEngine.addEntitySprite(UiNotifications.popupEntityId, descriptionId, UiNotifications.m_fontEngine.m_spriteEngine, true);
					UiNotifications.m_fontEngine.setStringColor(descriptionId, ToolBox.getDoubleColor(108, 0, 117, 255));
					if (button1Text != null)
					{
						Vector2 cancelPos = center + new Vector2(-110f, -248f) * scale;
						UiNotifications.button1 = new MenuButton(FrameData.get(SpriteFrame.POPUP_CANCEL), origin + cancelPos, 0.5f, UiNotifications.m_entityEngine, UiNotifications.m_spriteEngine2, FAlign.CENTER, FAlign.CENTER, false);
						UiNotifications.button1.scaleTouchAreaBy(1.5f);
					}
					if (button2Text != null)
					{
						Vector2 buyPos = center + new Vector2(120f, -248f) * scale;
						UiNotifications.button2 = new MenuButton(FrameData.get(SpriteFrame.SHOP_BUY_HELMET_BUTTON), origin + buyPos, 0.55f, UiNotifications.m_entityEngine, UiNotifications.m_spriteEngine3, FAlign.CENTER, FAlign.CENTER, false);
						// The label is drawn with a shadow in the coin-price yellow, offset
						// slightly right and down on the buy button.
						UiNotifications.button2.addShadowText(button2Text, new Vector2(11f, -3f) * Main.m_globalSizeScale, Main.m_globalSizeScale * 0.7f, UiNotifications.m_fontEngine2, FAlign.CENTER, FAlign.CENTER, UiNotifications.s_coinPriceColor);
						UiNotifications.button2.scaleTouchAreaBy(1.5f);
					}
					UiNotifications.m_entityEngine.setEntityPosition(UiNotifications.popupEntityId, originalPos);
					UiNotifications.m_entityEngine.addEntityTween(UiNotifications.popupEntityId, TweenProperty.position, TweenStyle.ease_out_back, originalPos, endPos, 0.25f, 0.125f);
					UiNotifications.m_entityEngine.setEntityPosition(UiNotifications.s_closeButton.entityId, UiNotifications.s_closeButton.originalPosition);
					UiNotifications.m_entityEngine.addEntityTween(UiNotifications.s_closeButton.entityId, TweenProperty.position, TweenStyle.ease_out_back, UiNotifications.s_closeButton.originalPosition, UiNotifications.s_closeButton.originalPosition + slide, 0.25f, 0.125f);
					UiNotifications.m_entityEngine.setEntityPosition(UiNotifications.button1.entityId, UiNotifications.button1.originalPosition);
					UiNotifications.m_entityEngine.addEntityTween(UiNotifications.button1.entityId, TweenProperty.position, TweenStyle.ease_out_back, UiNotifications.button1.originalPosition, UiNotifications.button1.originalPosition + slide, 0.25f, 0.125f);
					UiNotifications.m_entityEngine.setEntityPosition(UiNotifications.button2.entityId, UiNotifications.button2.originalPosition);
					UiNotifications.m_entityEngine.addEntityTween(UiNotifications.button2.entityId, TweenProperty.position, TweenStyle.ease_out_back, UiNotifications.button2.originalPosition, UiNotifications.button2.originalPosition + slide, 0.25f, 0.125f);
				}
			}
			else if (popupType == PopupType.DailyBonus)
			{
				// Uses the daily bonus overlay and panel in m_spriteEngine5. The body text carries
				// the number of days already claimed. Seven day tiles are laid out in two rows,
				// and a single outlined button closes the popup. There is no close button.
				UiNotifications.popupEntityId = UiNotifications.m_entityEngine.addEntity(EntityType.UiElement, origin);
				if (UiNotifications.popupEntityId >= 0)
				{
					int overlayId = UiNotifications.m_entityEngine.createEntitySprite(UiNotifications.popupEntityId, UiNotifications.m_spriteEngine5, Vector2.zero, FrameData.get(SpriteFrame.POPUP_BLACK_OVERLAY_DAILYBONUS));
					UiNotifications.m_spriteEngine5.setSpriteDimensions(overlayId, Screen.width * 5, Screen.height * 5);
					UiNotifications.m_spriteEngine5.setSpriteColor(overlayId, new Color(0f, 0f, 0f, 0.7f), true);
					FFrame backgroundFrame = FrameData.get(SpriteFrame.POPUP_BACKGROUND_DAILYBONUS);
					float scale = Main.m_globalSizeScale * 0.5f;
					Vector2 center = new Vector2(0f, backgroundFrame.height * 0.5f * scale + Screen.height * 0.5f);
					int backgroundId = UiNotifications.m_entityEngine.createEntitySprite(UiNotifications.popupEntityId, UiNotifications.m_spriteEngine5, center, backgroundFrame);
					UiNotifications.m_spriteEngine5.setSpriteScale(backgroundId, scale);
					Vector2 slide = new Vector2(0f, -backgroundFrame.height * scale);
					Vector2 originalPos = UiNotifications.m_spriteEngine5.m_sprites[backgroundId].globalPos;
					Vector2 endPos = (Vector2)UiNotifications.m_spriteEngine5.m_sprites[backgroundId].globalPos + slide;

					// text must parse as a 16-bit integer. Convert.ToInt16 throws on non-numeric
					// text and returns 0 for null, which would show every day as unclaimed.
					int bonusDays = System.Convert.ToInt16(text);
					Vector2 dayOffset;
					// Each tile is placed one tile width plus 12 from the previous one, using the
					// width of the first day frame. Every day frame is assumed to have that width.
					float daySpacing = FrameData.get(SpriteFrame.DAILYBONUS_DAY1).width + 12; //space between bonus frames
					// firstRowLeft and secondRowLeft are left offsets, in panel units, of the
					// first tile of each row from the panel's left edge.
					float firstRowLeft = 21f;     //left offset of bonus frames
					float secondRowLeft = 88f;
					for (int i = 0; i < 7; i++)
					{
						// Days up to bonusDays use the frames counting from DAILYBONUS_DAY1_DISABLE and
						// the rest use those from DAILYBONUS_DAY1, both offset by i. This needs
						// seven consecutive enum values after each base. Example: bonusDays 3 uses
						// DAY1_DISABLE+0..2 for the first three days and DAY1+3..6 for the rest.
						SpriteFrame dayFrame = ((i+1 > bonusDays)?(SpriteFrame.DAILYBONUS_DAY1):(SpriteFrame.DAILYBONUS_DAY1_DISABLE)) + i;
						// Days 0 to 3 form the upper row and days 4 to 6 the lower row. Example:
						// with panel width 600 and tile width 120, the spacing is 132. Upper tiles
						// sit at -219, -87, 45 and 177; lower tiles start at -300 + 88 + 60 =
						// -152. Each value is multiplied by scale.
						if (i < 4)
						{
							dayOffset = new Vector2((-backgroundFrame.width * 0.5f + firstRowLeft + FrameData.get(dayFrame).width * 0.5f + daySpacing * i) * scale, -29f * scale);
						}
						else
						{
							dayOffset = new Vector2((-backgroundFrame.width * 0.5f + secondRowLeft + FrameData.get(dayFrame).width * 0.5f + daySpacing * (i - 4)) * scale, -151f * scale);
						}
						int daySpriteId = UiNotifications.m_entityEngine.createEntitySprite(UiNotifications.popupEntityId, UiNotifications.m_spriteEngine5, center + dayOffset, FrameData.get(dayFrame));
						UiNotifications.m_spriteEngine5.setSpriteOrder(daySpriteId, -10, false);
						UiNotifications.m_spriteEngine5.setSpriteScale(daySpriteId, scale);
					}
					if (button1Text != null)
					{
						Vector2 buttonPos = center + new Vector2(0f, -270f) * scale;
						UiNotifications.button1 = new MenuButton(FrameData.get(SpriteFrame.SHOP_BUY_COINS_BUTTON), origin + buttonPos, 0.5f, UiNotifications.m_entityEngine, UiNotifications.m_spriteEngine3, FAlign.CENTER, FAlign.CENTER, false);
						int labelId = UiNotifications.button1.addText(button1Text, new Vector2(0f, 0f) * Main.m_globalSizeScale, Main.m_globalSizeScale * 0.7f, UiNotifications.m_fontEngine2, FAlign.CENTER, FAlign.CENTER);
						UiNotifications.m_fontEngine2.setStringColor(labelId, UiNotifications.s_textMissionUnlockWhen3StarColor);
						UiNotifications.m_fontEngine2.m_spriteEngine.setSpriteOrder(labelId, 1000, false);
						float edgeOffset = 2f;
						int edgeRightId = UiNotifications.button1.addText(button1Text, new Vector2(edgeOffset, 0f) * Main.m_globalSizeScale, Main.m_globalSizeScale * 0.7f, UiNotifications.m_fontEngine2, FAlign.CENTER, FAlign.CENTER);
						UiNotifications.m_fontEngine2.setStringColor(edgeRightId, UiNotifications.s_textMissionUnlockWhen3StarEdgeColor);
						int edgeTopId = UiNotifications.button1.addText(button1Text, new Vector2(0f, edgeOffset) * Main.m_globalSizeScale, Main.m_globalSizeScale * 0.7f, UiNotifications.m_fontEngine2, FAlign.CENTER, FAlign.CENTER);
						UiNotifications.m_fontEngine2.setStringColor(edgeTopId, UiNotifications.s_textMissionUnlockWhen3StarEdgeColor);
						int edgeLeftId = UiNotifications.button1.addText(button1Text, new Vector2(-edgeOffset, 0f) * Main.m_globalSizeScale, Main.m_globalSizeScale * 0.7f, UiNotifications.m_fontEngine2, FAlign.CENTER, FAlign.CENTER);
						UiNotifications.m_fontEngine2.setStringColor(edgeLeftId, UiNotifications.s_textMissionUnlockWhen3StarEdgeColor);
						int edgeBottomId = UiNotifications.button1.addText(button1Text, new Vector2(0f, -edgeOffset) * Main.m_globalSizeScale, Main.m_globalSizeScale * 0.7f, UiNotifications.m_fontEngine2, FAlign.CENTER, FAlign.CENTER);
						UiNotifications.m_fontEngine2.setStringColor(edgeBottomId, UiNotifications.s_textMissionUnlockWhen3StarEdgeColor);
						UiNotifications.button1.scaleTouchAreaBy(1.5f);
					}
					UiNotifications.m_entityEngine.setEntityPosition(UiNotifications.popupEntityId, originalPos);
					UiNotifications.m_entityEngine.addEntityTween(UiNotifications.popupEntityId, TweenProperty.position, TweenStyle.ease_out_back, originalPos, endPos, 0.25f, 0.125f);
					// This layout tweens only the panel and button1, so it needs a non-null
					// button1Text.
					UiNotifications.m_entityEngine.setEntityPosition(UiNotifications.button1.entityId, UiNotifications.button1.originalPosition);
					UiNotifications.m_entityEngine.addEntityTween(UiNotifications.button1.entityId, TweenProperty.position, TweenStyle.ease_out_back, UiNotifications.button1.originalPosition, UiNotifications.button1.originalPosition + slide, 0.25f, 0.125f);
				}
			}
			else if (popupType == PopupType.PromotionalPage)
			{
				// Same frame as Question, with a large item picture above the text. The item
				// picture is picked by matching the title against IAP.promotionalItem.
				UiNotifications.popupEntityId = UiNotifications.m_entityEngine.addEntity(EntityType.UiElement, origin);
				if (UiNotifications.popupEntityId >= 0)
				{
					int overlayId = UiNotifications.m_entityEngine.createEntitySprite(UiNotifications.popupEntityId, UiNotifications.m_spriteEngine2, Vector2.zero, FrameData.get(SpriteFrame.POPUP_BLACK_OVERLAY));
					UiNotifications.m_spriteEngine2.setSpriteDimensions(overlayId, Screen.width * 5, Screen.height * 5);
					UiNotifications.m_spriteEngine2.setSpriteColor(overlayId, new Color(0f, 0f, 0f, 0.7f), true);
					FFrame backgroundFrame = FrameData.get(SpriteFrame.POPUP_BACKGROUND);
					float scale = Main.m_globalSizeScale * 0.5f;
					Vector2 center = new Vector2(0f, backgroundFrame.height * 0.5f * scale + Screen.height * 0.5f);
					int backgroundId = UiNotifications.m_entityEngine.createEntitySprite(UiNotifications.popupEntityId, UiNotifications.m_spriteEngine2, center, backgroundFrame);
					UiNotifications.m_spriteEngine2.setSpriteScale(backgroundId, scale);
					Vector2 slide = new Vector2(0f, -backgroundFrame.height * scale);
					Vector2 originalPos = UiNotifications.m_spriteEngine2.m_sprites[backgroundId].globalPos;
					Vector2 endPos = (Vector2)UiNotifications.m_spriteEngine2.m_sprites[backgroundId].globalPos + slide;
					Vector2 closePos = new Vector2(258f, 155f) * scale + center;
					UiNotifications.s_closeButton = new MenuButton(FrameData.get(SpriteFrame.POPUP_CLOSE), origin + closePos, 0.5f, UiNotifications.m_entityEngine, UiNotifications.m_spriteEngine2, FAlign.CENTER, FAlign.CENTER, false);
					
					Vector2 itemOffset = new Vector2(0f, 7f*scale);
					SpriteFrame itemFrame = SpriteFrame.IGS_ITEM_BOOST_BAT1;
					// Titles are compared as plain string equality with the first three
					// promotional entries. A title matching none of them shows the boost bat item.
					if (title == IAP.promotionalItem[0])
					{
						itemFrame = SpriteFrame.RABBIDS_PROMOTIONAL_ITEM;
					}
					else if (title == IAP.promotionalItem[1])
					{
						itemFrame = SpriteFrame.IGS_ITEM_BIG_FUEL_ORBS;
					}
					else if (title == IAP.promotionalItem[2])
					{
						itemFrame = SpriteFrame.IGS_ITEM_COIN_MAGNET;
					}
					// Both branches create the same sprite at scale 1.8. Only the non-first items
					// are moved to order -10.
					if (itemFrame == SpriteFrame.RABBIDS_PROMOTIONAL_ITEM)
					{
						int itemEntityId = UiNotifications.m_entityEngine.createEntitySprite(UiNotifications.popupEntityId, UiNotifications.m_spriteEngine4, center + itemOffset, FrameData.get(itemFrame));
						UiNotifications.m_spriteEngine4.setSpriteScale(itemEntityId, 1.8f * scale);
					}
					else
					{
						int itemEntityId = UiNotifications.m_entityEngine.createEntitySprite(UiNotifications.popupEntityId, UiNotifications.m_spriteEngine4, center + itemOffset, FrameData.get(itemFrame));
						UiNotifications.m_spriteEngine4.setSpriteOrder(itemEntityId, -10, false);
						UiNotifications.m_spriteEngine4.setSpriteScale(itemEntityId, 1.8f * scale);
					}
					
					
					float fontScale = 0.8f * scale;
					Vector2 textPos = new Vector2(0f, center.y + -130f * scale);
					// The wrap width is half the raw panel frame width and, unlike the other
					// layouts, is not multiplied by scale.
					float textWidth = backgroundFrame.width*0.5f; 
					int shadowTextId = UiNotifications.m_fontEngine.createTextBox(text, textPos + new Vector2(-1f, 1f), fontScale, FAlign.CENTER, FAlign.CENTER, textWidth, false);
					UiNotifications.m_entityEngine.addEntitySprite(UiNotifications.popupEntityId, shadowTextId, UiNotifications.m_fontEngine.m_spriteEngine, true);
					UiNotifications.m_fontEngine.setStringColor(shadowTextId, Color.black);
					int lightTextId = UiNotifications.m_fontEngine.createTextBox(text, textPos + new Vector2(1f, -1f), fontScale, FAlign.CENTER, FAlign.CENTER, textWidth, false);
					UiNotifications.m_entityEngine.addEntitySprite(UiNotifications.popupEntityId, lightTextId, UiNotifications.m_fontEngine.m_spriteEngine, true);
					UiNotifications.m_fontEngine.setStringColor(lightTextId, Color.white);
					int textId = UiNotifications.m_fontEngine.createTextBox(text, textPos, fontScale, FAlign.CENTER, FAlign.CENTER, textWidth, false);
					UiNotifications.m_entityEngine.addEntitySprite(UiNotifications.popupEntityId, textId, UiNotifications.m_fontEngine.m_spriteEngine, true);
					UiNotifications.m_fontEngine.setStringColor(textId, ToolBox.getDoubleColor(108, 0, 117, 255));
					if (button1Text != null)
					{
						Vector2 cancelPos = center + new Vector2(-110f, -248f) * scale;
						UiNotifications.button1 = new MenuButton(FrameData.get(SpriteFrame.POPUP_CANCEL), origin + cancelPos, 0.5f, UiNotifications.m_entityEngine, UiNotifications.m_spriteEngine2, FAlign.CENTER, FAlign.CENTER, false);
						UiNotifications.button1.scaleTouchAreaBy(1.5f);
					}
					if (button2Text != null)
					{
						Vector2 okPos = center + new Vector2(120f, -248f) * scale;
						UiNotifications.button2 = new MenuButton(FrameData.get(SpriteFrame.POPUP_OK), origin + okPos, 0.5f, UiNotifications.m_entityEngine, UiNotifications.m_spriteEngine2, FAlign.CENTER, FAlign.CENTER, false);
						UiNotifications.button2.scaleTouchAreaBy(1.5f);
					}
					UiNotifications.m_entityEngine.setEntityPosition(UiNotifications.popupEntityId, originalPos);
					UiNotifications.m_entityEngine.addEntityTween(UiNotifications.popupEntityId, TweenProperty.position, TweenStyle.ease_out_back, originalPos, endPos, 0.25f, 0.125f);
					UiNotifications.m_entityEngine.setEntityPosition(UiNotifications.s_closeButton.entityId, UiNotifications.s_closeButton.originalPosition);
					UiNotifications.m_entityEngine.addEntityTween(UiNotifications.s_closeButton.entityId, TweenProperty.position, TweenStyle.ease_out_back, UiNotifications.s_closeButton.originalPosition, UiNotifications.s_closeButton.originalPosition + slide, 0.25f, 0.125f);
					UiNotifications.m_entityEngine.setEntityPosition(UiNotifications.button1.entityId, UiNotifications.button1.originalPosition);
					UiNotifications.m_entityEngine.addEntityTween(UiNotifications.button1.entityId, TweenProperty.position, TweenStyle.ease_out_back, UiNotifications.button1.originalPosition, UiNotifications.button1.originalPosition + slide, 0.25f, 0.125f);
					UiNotifications.m_entityEngine.setEntityPosition(UiNotifications.button2.entityId, UiNotifications.button2.originalPosition);
					UiNotifications.m_entityEngine.addEntityTween(UiNotifications.button2.entityId, TweenProperty.position, TweenStyle.ease_out_back, UiNotifications.button2.originalPosition, UiNotifications.button2.originalPosition + slide, 0.25f, 0.125f);
				}
			}
			else if (popupType == PopupType.CSPage)
			{
				// Uses the daily bonus overlay and panel with a single fixed page image and the
				// POPUP_CLOSE_NEW close button, all in m_spriteEngine5. updateLogic closes it only
				// through that button, buttonB or back.
				UiNotifications.popupEntityId = UiNotifications.m_entityEngine.addEntity(EntityType.UiElement, origin);
				if (UiNotifications.popupEntityId >= 0)
				{
					int overlayId = UiNotifications.m_entityEngine.createEntitySprite(UiNotifications.popupEntityId, UiNotifications.m_spriteEngine5, Vector2.zero, FrameData.get(SpriteFrame.POPUP_BLACK_OVERLAY_DAILYBONUS));
					UiNotifications.m_spriteEngine5.setSpriteDimensions(overlayId, Screen.width * 5, Screen.height * 5);
					UiNotifications.m_spriteEngine5.setSpriteColor(overlayId, new Color(0f, 0f, 0f, 0.7f), true);
					FFrame backgroundFrame = FrameData.get(SpriteFrame.POPUP_BACKGROUND_DAILYBONUS);
					float scale = Main.m_globalSizeScale * 0.5f;
					Vector2 center = new Vector2(0f, backgroundFrame.height * 0.5f * scale + Screen.height * 0.5f);
					int backgroundId = UiNotifications.m_entityEngine.createEntitySprite(UiNotifications.popupEntityId, UiNotifications.m_spriteEngine5, center, backgroundFrame);
					UiNotifications.m_spriteEngine5.setSpriteScale(backgroundId, scale);
					Vector2 slide = new Vector2(0f, -backgroundFrame.height * scale);
					Vector2 originalPos = UiNotifications.m_spriteEngine5.m_sprites[backgroundId].globalPos;
					Vector2 endPos = (Vector2)UiNotifications.m_spriteEngine5.m_sprites[backgroundId].globalPos + slide;
					

					FFrame csFrame = FrameData.get(SpriteFrame.POPUP_CS_PAGE);
					Vector2 csOffset = new Vector2(0f, -42.5f*scale);
					int csEntityId = UiNotifications.m_entityEngine.createEntitySprite(UiNotifications.popupEntityId, UiNotifications.m_spriteEngine5, center+csOffset, csFrame);
					UiNotifications.m_spriteEngine5.setSpriteScale(csEntityId, scale);
					Vector2 closePos = new Vector2(258f, 155f) * scale + center;
					UiNotifications.s_closeButton = new MenuButton(FrameData.get(SpriteFrame.POPUP_CLOSE_NEW), origin + closePos, 0.5f, UiNotifications.m_entityEngine, UiNotifications.m_spriteEngine5, FAlign.CENTER, FAlign.CENTER, false);
					
					m_entityEngine.setEntityPosition(UiNotifications.popupEntityId, originalPos);
					m_entityEngine.addEntityTween(UiNotifications.popupEntityId, TweenProperty.position, TweenStyle.ease_out_back, originalPos, endPos, 0.25f, 0.125f);
					m_entityEngine.setEntityPosition(UiNotifications.s_closeButton.entityId, UiNotifications.s_closeButton.originalPosition);
					m_entityEngine.addEntityTween(UiNotifications.s_closeButton.entityId, TweenProperty.position, TweenStyle.ease_out_back, UiNotifications.s_closeButton.originalPosition, UiNotifications.s_closeButton.originalPosition + slide, 0.25f, 0.125f);
				}
			}
			else
			{
				// An unhandled type is logged and the entry is dropped, because updateLogic has
				// already removed it from the queue. The ExitConfirmation-free types
				// InAppPurchaseProcessing and GearShopConfirmBuy reach this branch.
				Debug.LogError("Type not handled: " + popupType.ToString());
				return;
			}
			// GreetingImage and LevelUnlock each have their own sound. Every other built popup
			// plays the generic popup sound.
			if (popupType == PopupType.GreetingImage)
			{
				Main.m_soundEngine.playSound(AudioStorage.get(HSound.CAT_FLY01), 1f, false, 50000f, "Laugh", false);
			}
			else if (popupType == PopupType.LevelUnlock)
			{
				Main.m_soundEngine.playSound(AudioStorage.get(HSound.UI_NEWMISSION_01), 1f, false, -1f, null, false);
			}
			else
			{
				Main.m_soundEngine.playSound(AudioStorage.get(HSound.SFX_POPUP), 1f, false, -1f, null, false);
			}
			// The popup becomes current only after its visuals exist, so updateLogic never handles
			// input for a half-built popup.
			UiNotifications.popupType = popupType;
			UiNotifications.popupOnScreen = true;
			UiNotifications.s_currentPopup = p_popup;
			// A pausing popup pauses the game scene and hides and disables its pause and reset
			// buttons. removePopupNotification reverses this only for popups with this same flag
			// set. state_game must be a GameState for the cast.
			if (UiNotifications.s_currentPopup.m_pauseGameWhileDisplayed)
			{
				Main.m_gameScene.pauseGame();
				GameState gameState = (GameState)Main.m_gameScene.state_game;
				if (gameState.m_pauseButton != null)
				{
					gameState.m_pauseButton.setVisibility(false);
					gameState.m_pauseButton.setActive(false);
				}
				if (gameState.m_resetButton != null)
				{
					gameState.m_resetButton.setVisibility(false);
					gameState.m_resetButton.setActive(false);
				}
			}
			// Records each pulsing entity's current scale from its own engine so that updateLogic
			// pulses relative to it. Example: with ids [4, 7] in engines [A, B], this stores A's
			// entity 4 scale and then B's entity 7 scale.
			s_pulsingSpriteOriginalScales.Clear();
			for (int i = 0; i < s_currentPopup.m_pulseEntityIds.Count; i++)
			{
				s_pulsingSpriteOriginalScales.Add(s_currentPopup.m_pulseEntityEngines[i].m_entities[p_popup.m_pulseEntityIds[i]].scale);
			}
			GameScene gameScene = Main.m_gameScene;
			// The game chrono is hidden while a TextWhileActionNotCompleted popup is up.
			// removePopupNotification shows it again only if the game state is current at that
			// time.
			if (s_currentPopup.type == PopupType.TextWhileActionNotCompleted && gameScene.GameChrono != null)
			{
				gameScene.GameChrono.hide();
			}
			// The callback receives true when the popup appears and false when it is removed.
			if (s_currentPopup.m_callback != null)
			{
				s_currentPopup.m_callback(true);
			}
		}
	}

	/// <summary>
	/// Closes the current popup only if it has the given type. It does nothing when no popup is up
	/// or another type is showing, and queued entries are not touched.
	/// </summary>
	public static void removePopupNotificationOfType(PopupType type)
	{
		if (UiNotifications.popupOnScreen && UiNotifications.popupType == type)
		{
			UiNotifications.removePopupNotification();
		}
	}

	/// <summary>
	/// Collapses the popup entity to physical scale 0 after saving its current scale. Buttons are
	/// separate entities and are not affected. It does nothing for popups without an entity.
	/// </summary>
	public static void hideCurrentPopup()
	{
		if (UiNotifications.popupOnScreen && UiNotifications.popupEntityId != -1)
		{
			s_popupScale = UiNotifications.m_entityEngine.m_entities[UiNotifications.popupEntityId].scale;
			UiNotifications.m_entityEngine.setEntityPhysicalScale(UiNotifications.popupEntityId, 0);
		}
	}

	/// <summary>
	/// Restores the scale saved by hideCurrentPopup, so the two must be called in that order.
	/// </summary>
	public static void showCurrentPopup()
	{
		if (UiNotifications.popupOnScreen && UiNotifications.popupEntityId != -1)
		{
			UiNotifications.m_entityEngine.setEntityPhysicalScale(UiNotifications.popupEntityId, s_popupScale);
		}
	}

	/// <summary>
	/// Undoes everything the show step set up and arms nextPopupTimer for the next entry. It does
	/// nothing when no popup is up, which lets several close checks in one updateLogic pass call it
	/// in turn.
	/// </summary>
	public static void removePopupNotification()
	{
		if (UiNotifications.popupOnScreen)
		{
			// Only a popup that paused the game resumes it. The pause button's visibility then
			// depends on a platform flag, while the reset button is always shown.
			if (UiNotifications.s_currentPopup.m_pauseGameWhileDisplayed)
			{
				Main.m_gameScene.resumeGame();
				GameState gameState = (GameState)Main.m_gameScene.state_game;
				if (gameState.m_pauseButton != null)
				{
					gameState.m_pauseButton.setVisibility(!Main.isAmazonSetTopBox);
					gameState.m_pauseButton.setActive(true);
				}
				if (gameState.m_resetButton != null)
				{
					gameState.m_resetButton.setVisibility(true);
					gameState.m_resetButton.setActive(true);
				}
			}
			else
			{
				ControllerMapping.resetInput = true;
			}
			// Puts each pulsing sprite back to its recorded scale, which relies on the lists still
			// matching those captured at show time.
			for (int i = 0; i < s_currentPopup.m_pulseEntityIds.Count; i++)
			{
				s_currentPopup.m_pulseEntityEngines[i].setEntityPhysicalScale(s_currentPopup.m_pulseEntityIds[i], s_pulsingSpriteOriginalScales[i]);
			}

			GameScene gameScene = Main.m_gameScene;
			// The chrono returns only if the game state is current. If the popup closes in another
			// state, the chrono stays hidden.
			if (s_currentPopup.type == PopupType.TextWhileActionNotCompleted && gameScene.GameChrono != null && Main.m_gameScene.m_stateMachine.getCurrentState() == Main.m_gameScene.state_game)
			{
				gameScene.GameChrono.show();
			}
			ControllerMapping.resetInput = true;
			// The callback runs before the entity and buttons are destroyed, and the click flags
			// are still set, so it can inspect which button closed the popup.
			if (s_currentPopup.m_callback != null)
			{
				s_currentPopup.m_callback(false);
			}
			if (UiNotifications.popupEntityId != -1)
			{
				// A MissionUnlock2Choice closed by a clicked button keeps its panel entity,
				// recorded in popupMissionUnlockEntityId. Closing through the close button alone
				// removes it.
				if (s_currentPopup.type == PopupType.MissionUnlock2Choice && ((UiNotifications.button1 != null && ClickedButton1) || (UiNotifications.button2 != null && ClickedButton2) || (UiNotifications.button3 != null && ClickedButton3)))
				{
					popupMissionUnlockEntityId = UiNotifications.popupEntityId;
				}
				else if (s_currentPopup.type == PopupType.Question && UiNotifications.popupMissionUnlockEntityId != -1)
				{
					UiNotifications.m_entityEngine.removeEntity(UiNotifications.popupEntityId);
					UiNotifications.m_entityEngine.removeEntity(UiNotifications.popupMissionUnlockEntityId);
					UiNotifications.popupMissionUnlockEntityId = -1;
				}
				else
				{
					UiNotifications.m_entityEngine.removeEntity(UiNotifications.popupEntityId);
				}
			}
			// Every button is destroyed and nulled, including buttons that the layout left over
			// from no earlier popup. This means a layout that skips a button never inherits a
			// stale one.
			if (UiNotifications.button1 != null)
			{
				UiNotifications.button1.destroy();
			}
			if (UiNotifications.button2 != null)
			{
				UiNotifications.button2.destroy();
			}
			if (UiNotifications.button3 != null)
			{
				UiNotifications.button3.destroy();
			}
			if (UiNotifications.s_closeButton != null)
			{
				UiNotifications.s_closeButton.destroy();
			}
			UiNotifications.button1 = null;
			UiNotifications.button2 = null;
			UiNotifications.button3 = null;
			UiNotifications.s_closeButton = null;
			UiNotifications.popupOnScreen = false;
			// Example: after a normal close, the next 10 updateLogic calls count the timer from 10
			// down to 0, and the 11th shows the next entry. After a mission choice, the next call
			// shows it at once.
			if (s_currentPopup.type == PopupType.MissionUnlock2Choice && (ClickedButton1 || ClickedButton2 || ClickedButton3))
			{
				UiNotifications.nextPopupTimer = 0;
			}
			else
			{
				UiNotifications.nextPopupTimer = 10;
			}
			// Both font engines are cleared, which removes every string created for this popup,
			// including the loose TextWhileActionNotCompleted string. The font scale returns to
			// the value set in initAndLoadResources.
			UiNotifications.m_fontEngine.setGlobalScale(0.6f);
			UiNotifications.m_fontEngine.clear();
			UiNotifications.m_fontEngine2.clear();
			s_textId = -1;
			UiNotifications.popupEntityId = -1;
			// Only RemindBlackHole creates the coin counter. Clearing it here means the next popup
			// never finds an old one.
			if(m_coinCounter != null)
			{
				m_coinCounter.destroy();
			}
			m_coinCounter = null;
		}
	}
}
