/*
 * Runs the first-play hints for the early missions of solar system 0 by queueing popups in
 * UiNotifications, granting coins so a hinted purchase is affordable, and switching game-state and
 * gear-shop buttons off and back on. showTutorialStartImage queues the opening hint when a mission
 * starts or the gear shop opens, and stores baselines (bought-boost count, bought-black-hole
 * count, power level) in UiNotifications. update is polled during play, watches for triggers such
 * as a jetpack, a launch, an emptied tank or an open boost panel, and queues the follow-up hints
 * while the tracked counts still equal those baselines. Popup callbacks get true before display
 * and false on close: the first locks the UI down to one control, the second restores it.
 * Completion is kept in static session flags, which stop requeueing on later frames, and in a
 * per-mission PlayerPrefs key ending in "_hasSeenTutorial", which survives restarts once set to 1.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Tutorial
{
	public static FEntityEngine m_entityEngine;
	
	/// <summary>
	/// Cleared by loadTutResources; updateVisuals and destroy act on it only when it is non-null.
	/// </summary>
	public static FSpriteEngine m_spriteEngine;

	/// <summary>
	/// Read through isTutorialBlocking; only the mission 8 popup callbacks in
	/// showTutorialStartImage change it.
	/// </summary>
	private static bool mIsBlockingTutorial;

	/// <summary>
	/// Session flags: each is set when its hint is queued so update does not queue it again on the
	/// next frame; nothing in this class clears them.
	/// </summary>
	private static bool s_hasSeenJetpackTuto;

	/// <summary>
	/// Set once the mission 3 clear-fuel hint has been queued after the first launch; it does not
	/// complete the tutorial on its own.
	/// </summary>
	private static bool s_hasLaunchBeforeRefill;

	private static bool s_hasSeenRefillTuto;

	private static bool s_hasSeenCoinTuto;

	private static bool s_hasSeenFuelBallTuto;

	private static bool s_hasSeenBoostTuto;

	private static bool s_hasSeenBlackHoleTuto;

	/// <summary>
	/// Set when the mission 14 buy-black-hole popup closes; showTutorialStartImage then skips that
	/// mission's open-shop hint.
	/// </summary>
	private static bool s_hasBoughtBlackHole;

	/// <summary>
	/// The refill hint grants free coins only at or below this balance: 500 coins still qualifies,
	/// 501 does not.
	/// </summary>
	private static int s_refillTutoMaxCoinsToGetFreeCoins = 500;

	private static int s_shopTutoMaxCoinsToGetFreeCoins = 1200;

	private static int s_boostTutoMaxCoinsToGetFreeCoins = 1200;

	/// <summary>
	/// Delay put in nextPopupTimer for hints queued at mission start; update uses 0 or 10 instead.
	/// </summary>
	private static int s_popupDisplayDelay = 1;

	/// <summary>
	/// Only nulls the sprite engine, so updateVisuals and destroy do nothing afterwards.
	/// </summary>
	public static void loadTutResources()
	{
		Tutorial.m_spriteEngine = null;
	}

	public static void init(FEntityEngine entityEngine)
	{
		Tutorial.m_entityEngine = entityEngine;
	}

	public static void updateVisuals()
	{
		if (Tutorial.m_spriteEngine != null)
		{
			Tutorial.m_spriteEngine.update();
		}
	}

	public static void destroy()
	{
		if (Tutorial.m_spriteEngine != null)
		{
			Tutorial.m_spriteEngine.destroy();
		}
	}

	/// <summary>
	/// Polled hint logic for solar system 0. Mission 2 returns early; the rest are one else-if
	/// chain on the mission number. Each branch checks its PlayerPrefs key and session flag before
	/// its trigger, so a hint is queued at most once. The boost branches (4, 5, 9) also need
	/// Options.tracking_shop_boughtBoostCount to equal the baseline stored by
	/// showTutorialStartImage, so buying any boost after that hint cancels the follow-up.
	/// </summary>
	public static void update()
	{
		if (Main.selectedSolarSystem == 0)
		{
			if (Main.selectedMission == 2)
			{
				// Mission 2 has no PlayerPrefs key, only the session flag, so the jetpack hint
				// comes back after a restart. It shows at once (timer 0), with controller text
				// when a controller is connected.
				if (Main.m_gameScene.m_flyingRabbid.HasJetpack && !Tutorial.s_hasSeenJetpackTuto)
				{
					UiNotifications.nextPopupTimer = 0;
					UiNotifications.AddTextUntilActionCompleted((!ControllerMapping.isControllerConnected()) ? Strings.get(StringID.TUTO_TOUCH_SCREEN_JETPACK) : Strings.get(StringID.TUTO_CONTROLLER_TOUCH_SCREEN_JETPACK), PopupAction.Touch, true, null, null, null, -20f * Main.m_globalSizeScale, -110f * Main.m_globalSizeScale, 260f * Main.m_globalSizeScale, 60f * Main.m_globalSizeScale);
					Tutorial.s_hasSeenJetpackTuto = true;
				}
				return;
			}
			if (Main.selectedMission == 3)
			{
				// Two steps share this branch: the clear-fuel hint after the first launch, then
				// the refill hint on the first empty tank. Only the second writes the key, so
				// leaving after the first step repeats both next time.
				if (PlayerPrefs.GetInt(Missions.getMissionIdString(0, 3) + "_hasSeenTutorial") != 1)
				{
					if (!Tutorial.s_hasSeenRefillTuto)
					{
						if (!Tutorial.s_hasLaunchBeforeRefill && Main.m_gameScene.m_flyingRabbid.m_hasBeenLaunched)
						{
							UiNotifications.nextPopupTimer = 10;
							UiNotifications.AddTextUntilActionCompleted(Strings.get(StringID.TUTO_CLEAR_FUEL), PopupAction.Touch, true, null, null, null, -20f * Main.m_globalSizeScale, -110f * Main.m_globalSizeScale, 260f * Main.m_globalSizeScale, 60f * Main.m_globalSizeScale);
							Tutorial.s_hasLaunchBeforeRefill = true;
						}
						// An equality test, so the refill hint fires only while the count is
						// exactly 1.
						if (Main.m_gameScene.m_flyingRabbid.EmptiedFuelTimes == 1)
						{
							UiNotifications.nextPopupTimer = 0;
							// Example: with 300 coins the player gets RefillFuelPrizes[0] added
							// before the hint; with 800 coins the hint shows with no coins added.
							if (Options.s_coins <= Tutorial.s_refillTutoMaxCoinsToGetFreeCoins)
							{
								Options.AddCoins(GameDataBank.Instance.PrizesConfiguration.RefillFuelPrizes[0], false, false);
							}
							UiNotifications.AddTextUntilActionCompleted(Strings.get(StringID.TUTO_CONTROLLER_REFILL_FUEL), PopupAction.RefillFuel, true, null, null, null, 20f * Main.m_globalSizeScale, -100f * Main.m_globalSizeScale, 260f * Main.m_globalSizeScale, 80f * Main.m_globalSizeScale);
							Tutorial.s_hasSeenRefillTuto = true;
							PlayerPrefs.SetInt(Missions.getMissionIdString(0, 3) + "_hasSeenTutorial", 1);
						}
					}
				}
			}
			else if (Main.selectedMission == 4)
			{
				// s_oldBoostCount is stored when the mission 4 opening hint is queued; once a
				// boost is bought this condition stays false and the coin hint never shows.
				if (Options.tracking_shop_boughtBoostCount == UiNotifications.s_oldBoostCount && PlayerPrefs.GetInt(Missions.getMissionIdString(0, 4) + "_hasSeenTutorial") != 1)
				{
					if (!Tutorial.s_hasSeenCoinTuto)
					{
						GameState gameState = (GameState)Main.m_gameScene.state_game;
						// Waits until the boost panel is shown; before that this branch does
						// nothing each frame.
						if (gameState.m_boostPanel.IsShown)
						{
							UiNotifications.nextPopupTimer = 0;
							// p_beforeDisplay true: add exactly this boost's price so it is
							// affordable, disable every slot and every other panel item, preselect
							// BOOST_COIN_VALUE1 and blink Buy. False: re-enable pause and launch
							// (both disabled by the opening hint), the empty slots and all panel
							// items, and stop the blink.
							UiNotifications.AddTextUntilActionCompleted(Strings.get(StringID.TUTO_COIN2), PopupAction.BuyBoost, false, null, null, delegate(bool p_beforeDisplay)
							{
								if (p_beforeDisplay)
								{
									Options.AddCoins(GameDataBank.Instance.ConsumableItemsConfiguration.GetConsumableItemConf(ConsumableItemId.BOOST_COIN_VALUE1).Prize, false, false);
									GameState shownState = (GameState)Main.m_gameScene.state_game;
									foreach (MenuButton slotButton in shownState.BoostSlotButtons)
									{
										slotButton.setActive(false, true);
									}
									shownState.m_boostPanel.SelectItem(ConsumableItemId.BOOST_COIN_VALUE1);
									foreach (KeyValuePair<ConsumableItemId, MenuButton> entry in shownState.m_boostPanel.MenuButtons)
									{
										if (entry.Key != ConsumableItemId.BOOST_COIN_VALUE1)
										{
											entry.Value.setActive(false, true);
										}
									}
									shownState.m_boostPanel.BuyButton.Blink(true);
								}
								else
								{
									GameState closedState = (GameState)Main.m_gameScene.state_game;
									closedState.m_pauseButton.setActive(true, !Main.isAmazonSetTopBox);
									closedState.m_launchButton.setActive(true, false);
									int slotIndex = 0;
									// slotIndex pairs each slot button with SelectedBoosts by
									// position, so only slots with no boost chosen (UNDEFINED) are
									// re-enabled and filled slots stay inactive.
									foreach (MenuButton slotButton in closedState.BoostSlotButtons)
									{
										if (closedState.SelectedBoosts[slotIndex] == ConsumableItemId.UNDEFINED)
										{
											slotButton.setActive(true, true);
										}
										slotIndex++;
									}
									foreach (KeyValuePair<ConsumableItemId, MenuButton> entry in closedState.m_boostPanel.MenuButtons)
									{
										entry.Value.setActive(true, true);
									}
									closedState.m_boostPanel.BuyButton.Blink(false);
								}
							}, 20f * Main.m_globalSizeScale, -110f * Main.m_globalSizeScale, 260f * Main.m_globalSizeScale, 60f * Main.m_globalSizeScale);
							// Flag and key are written as the popup is queued, not when it closes,
							// so the hint counts as seen even if it is never completed.
							Tutorial.s_hasSeenCoinTuto = true;
							PlayerPrefs.SetInt(Missions.getMissionIdString(0, 4) + "_hasSeenTutorial", 1);
						}
					}
				}
			}
			else if (Main.selectedMission == 5)
			{
				// Same flow as mission 4, for BIG_FUEL_ORBS and the fuel-ball text.
				if (Options.tracking_shop_boughtBoostCount == UiNotifications.s_oldBoostCount && PlayerPrefs.GetInt(Missions.getMissionIdString(0, 5) + "_hasSeenTutorial") != 1)
				{
					if (!Tutorial.s_hasSeenFuelBallTuto)
					{
						GameState gameState = (GameState)Main.m_gameScene.state_game;
						if (gameState.m_boostPanel.IsShown)
						{
							UiNotifications.nextPopupTimer = 0;
							UiNotifications.AddTextUntilActionCompleted(Strings.get(StringID.TUTO_FUELBALL2), PopupAction.BuyBoost, false, null, null, delegate(bool p_beforeDisplay)
							{
								if (p_beforeDisplay)
								{
									Options.AddCoins(GameDataBank.Instance.ConsumableItemsConfiguration.GetConsumableItemConf(ConsumableItemId.BIG_FUEL_ORBS).Prize, false, false);
									GameState shownState = (GameState)Main.m_gameScene.state_game;
									foreach (MenuButton slotButton in shownState.BoostSlotButtons)
									{
										slotButton.setActive(false, true);
									}
									shownState.m_boostPanel.SelectItem(ConsumableItemId.BIG_FUEL_ORBS);
									foreach (KeyValuePair<ConsumableItemId, MenuButton> entry in shownState.m_boostPanel.MenuButtons)
									{
										if (entry.Key != ConsumableItemId.BIG_FUEL_ORBS)
										{
											entry.Value.setActive(false, true);
										}
									}
									shownState.m_boostPanel.BuyButton.Blink(true);
								}
								else
								{
									GameState closedState = (GameState)Main.m_gameScene.state_game;
									closedState.m_pauseButton.setActive(true, !Main.isAmazonSetTopBox);
									closedState.m_launchButton.setActive(true, false);
									int slotIndex = 0;
									foreach (MenuButton slotButton in closedState.BoostSlotButtons)
									{
										if (closedState.SelectedBoosts[slotIndex] == ConsumableItemId.UNDEFINED)
										{
											slotButton.setActive(true, true);
										}
										slotIndex++;
									}
									foreach (KeyValuePair<ConsumableItemId, MenuButton> entry in closedState.m_boostPanel.MenuButtons)
									{
										entry.Value.setActive(true, true);
									}
									closedState.m_boostPanel.BuyButton.Blink(false);
								}
							}, 20f * Main.m_globalSizeScale, -110f * Main.m_globalSizeScale, 260f * Main.m_globalSizeScale, 60f * Main.m_globalSizeScale);
							Tutorial.s_hasSeenFuelBallTuto = true;
							PlayerPrefs.SetInt(Missions.getMissionIdString(0, 5) + "_hasSeenTutorial", 1);
						}
					}
				}
			}
			else if (Main.selectedMission == 9)
			{
				// Same flow again for BOOST_ROCKET1; the close branch also restores the shop
				// button and coin counter, which the mission 9 opening hint turns off.
				if (Options.tracking_shop_boughtBoostCount == UiNotifications.s_oldBoostCount && PlayerPrefs.GetInt(Missions.getMissionIdString(0, 9) + "_hasSeenTutorial") != 1)
				{
					if (!Tutorial.s_hasSeenBoostTuto)
					{
						GameState gameState = (GameState)Main.m_gameScene.state_game;
						if (gameState.m_boostPanel.IsShown)
						{
							UiNotifications.nextPopupTimer = 0;
							UiNotifications.AddTextUntilActionCompleted(Strings.get(StringID.TUTO_BOOST2), PopupAction.BuyBoost, false, null, null, delegate(bool p_beforeDisplay)
							{
								if (p_beforeDisplay)
								{
									Options.AddCoins(GameDataBank.Instance.ConsumableItemsConfiguration.GetConsumableItemConf(ConsumableItemId.BOOST_ROCKET1).Prize, false, false);
									GameState shownState = (GameState)Main.m_gameScene.state_game;
									foreach (MenuButton slotButton in shownState.BoostSlotButtons)
									{
										slotButton.setActive(false, true);
									}
									shownState.m_boostPanel.SelectItem(ConsumableItemId.BOOST_ROCKET1);
									foreach (KeyValuePair<ConsumableItemId, MenuButton> entry in shownState.m_boostPanel.MenuButtons)
									{
										if (entry.Key != ConsumableItemId.BOOST_ROCKET1)
										{
											entry.Value.setActive(false, true);
										}
									}
									shownState.m_boostPanel.BuyButton.Blink(true);
								}
								else
								{
									GameState closedState = (GameState)Main.m_gameScene.state_game;
									closedState.m_pauseButton.setActive(true, !Main.isAmazonSetTopBox);
									closedState.m_shopButton.setActive(true, true);
									// The coin counter button can be null, so it is only
									// re-enabled when present.
									if (closedState.m_coinCounter.m_button != null)
									{
										closedState.m_coinCounter.m_button.setActive(true, true);
									}
									closedState.m_launchButton.setActive(true, false);
									int slotIndex = 0;
									foreach (MenuButton slotButton in closedState.BoostSlotButtons)
									{
										if (closedState.SelectedBoosts[slotIndex] == ConsumableItemId.UNDEFINED)
										{
											slotButton.setActive(true, true);
										}
										slotIndex++;
									}
									foreach (KeyValuePair<ConsumableItemId, MenuButton> entry in closedState.m_boostPanel.MenuButtons)
									{
										entry.Value.setActive(true, true);
									}
									closedState.m_boostPanel.BuyButton.Blink(false);
								}
							}, 20f * Main.m_globalSizeScale, -110f * Main.m_globalSizeScale, 260f * Main.m_globalSizeScale, 60f * Main.m_globalSizeScale);
							Tutorial.s_hasSeenBoostTuto = true;
							PlayerPrefs.SetInt(Missions.getMissionIdString(0, 9) + "_hasSeenTutorial", 1);
						}
					}
				}
			}
			else if (Main.selectedMission == 14)
			{
				// Mission 14 compares bought-black-hole counts instead of boost counts, and
				// re-reads its key every frame until the launch hint below sets it.
				if (PlayerPrefs.GetInt(Missions.getMissionIdString(0, 14) + "_hasSeenTutorial") != 1)
				{
					if (!Tutorial.s_hasSeenBlackHoleTuto)
					{
						// s_oldBlackHoleCount is taken in showTutorialStartImage. An unchanged
						// count with the panel open means the black hole is still unbought. It is
						// queued only while no popup shows, so once rather than every frame. The
						// seen flag and PlayerPrefs key are set only in the launched branch below.
						if (Options.tracking_shop_boughtBlackHoleCount == UiNotifications.s_oldBlackHoleCount && ((GameState)Main.m_gameScene.state_game).m_boostPanel.IsShown && !UiNotifications.popupOnScreen)
						{
							UiNotifications.nextPopupTimer = 0;
							UiNotifications.AddTextUntilActionCompleted(Strings.get(StringID.TUTO_SHOP_BLACK_HOLE), PopupAction.BuyBlackHole, false, null, null, delegate(bool p_beforeDisplay)
							{
								if (p_beforeDisplay)
								{
									Options.AddCoins(GameDataBank.Instance.ConsumableItemsConfiguration.GetConsumableItemConf(ConsumableItemId.BLACK_HOLE).Prize, false, false);
									GameState shownState = (GameState)Main.m_gameScene.state_game;
									foreach (MenuButton slotButton in shownState.BoostSlotButtons)
									{
										slotButton.setActive(false, true);
									}
									shownState.m_boostPanel.SelectItem(ConsumableItemId.BLACK_HOLE);
									foreach (KeyValuePair<ConsumableItemId, MenuButton> entry in shownState.m_boostPanel.MenuButtons)
									{
										if (entry.Key != ConsumableItemId.BLACK_HOLE)
										{
											entry.Value.setActive(false, true);
										}
									}
									shownState.m_boostPanel.BuyButton.Blink(true);
								}
								else
								{
									GameState closedState = (GameState)Main.m_gameScene.state_game;
									closedState.m_pauseButton.setActive(true, !Main.isAmazonSetTopBox);
									closedState.m_shopButton.setActive(true, true);
									if (closedState.m_coinCounter.m_button != null)
									{
										closedState.m_coinCounter.m_button.setActive(true, true);
									}
									closedState.m_launchButton.setActive(true, false);
									int slotIndex = 0;
									foreach (MenuButton slotButton in closedState.BoostSlotButtons)
									{
										if (closedState.SelectedBoosts[slotIndex] == ConsumableItemId.UNDEFINED)
										{
											slotButton.setActive(true, true);
										}
										slotIndex++;
									}
									foreach (KeyValuePair<ConsumableItemId, MenuButton> entry in closedState.m_boostPanel.MenuButtons)
									{
										entry.Value.setActive(true, true);
									}
									closedState.m_boostPanel.BuyButton.Blink(false);
									// Remembered for the session so a restart of mission 14 skips
									// the open-shop hint in showTutorialStartImage.
									Tutorial.s_hasBoughtBlackHole = true;
								}
							}, 20f * Main.m_globalSizeScale, -110f * Main.m_globalSizeScale, 260f * Main.m_globalSizeScale, 60f * Main.m_globalSizeScale);
						}
						else if (Main.m_gameScene.m_flyingRabbid.m_hasBeenLaunched)
						{
							UiNotifications.nextPopupTimer = 10;
							UiNotifications.AddTextUntilActionCompleted(Strings.get(StringID.TUTO_TOUCH_SCREEN_BLACK_HOLE), PopupAction.Touch, true, null, null, null, -20f * Main.m_globalSizeScale, -110f * Main.m_globalSizeScale, 260f * Main.m_globalSizeScale, 60f * Main.m_globalSizeScale);
							Tutorial.s_hasSeenBlackHoleTuto = true;
							PlayerPrefs.SetInt(Missions.getMissionIdString(0, 14) + "_hasSeenTutorial", 1);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Queues the hint that opens a mission, or for mission 8 the hint inside the gear shop.
	/// Returns true for the alerts of missions 1, 3 and 11 and for either mission 8 hint; the
	/// action-driven hints of missions 0, 4, 5, 9 and 14 return false, as does any case where
	/// nothing is queued. Alerts for 1, 3 and 11 need p_firstMissionStart.
	/// </summary>
	public static bool showTutorialStartImage(bool p_firstMissionStart = false)
	{
		// Only the mission 8 branch acts inside the gear state; every other branch requires
		// !isInGearShop.
		bool isInGearShop = Main.m_gameScene.m_stateMachine.getCurrentState() == Main.m_gameScene.state_inGameGear;
		if (Main.selectedSolarSystem == 0)
		{
			// No key or flag check here, so the throw hint is queued on every start of mission 0.
			if (!isInGearShop && Main.selectedMission == 0)
			{
				UiNotifications.nextPopupTimer = Tutorial.s_popupDisplayDelay;
				UiNotifications.AddTextUntilActionCompleted((!ControllerMapping.isControllerConnected()) ? Strings.get(StringID.TUT_TITLE_THROW) : Strings.get(StringID.TUT_CONTROLLER_TITLE_THROW), PopupAction.LaunchFlyingRabbit, false, null, null, null, 0f, -110f * Main.m_globalSizeScale, 260f * Main.m_globalSizeScale, 60f * Main.m_globalSizeScale);
				return false;
			}
			// Mission 3 without p_firstMissionStart falls through to the chain below, matches
			// nothing and returns false.
			if (!isInGearShop && Main.selectedMission == 3 && p_firstMissionStart)
			{
				UiNotifications.nextPopupTimer = Tutorial.s_popupDisplayDelay;
				UiNotifications.addPopupNotification(PopupType.Alert, null, Strings.get(StringID.TUTO_LEARN_FUEL), Strings.get(StringID.OK), null, PopupAction.None, false, null, null, null, -1f, -1f, -1f, -1f);
				return true;
			}
			if (!isInGearShop && Main.selectedMission == 4)
			{
				if (PlayerPrefs.GetInt(Missions.getMissionIdString(0, 4) + "_hasSeenTutorial") != 1)
				{
					// Baseline for update's mission 4 check; a boost bought after this point skips
					// the follow-up hint.
					UiNotifications.s_oldBoostCount = Options.tracking_shop_boughtBoostCount;
					UiNotifications.nextPopupTimer = Tutorial.s_popupDisplayDelay;
					// Before display, pause and launch are disabled and every boost slot blinks.
					// On close only the blinking stops; update's buy-boost popup re-enables pause
					// and launch when it closes.
					UiNotifications.AddTextUntilActionCompleted(Strings.get(StringID.TUTO_COIN1), PopupAction.OpenInGameShop, false, null, null, delegate(bool p_beforeDisplay)
					{
						if (p_beforeDisplay)
						{
							GameState shownState = (GameState)Main.m_gameScene.state_game;
							shownState.m_pauseButton.setActive(false, !Main.isAmazonSetTopBox);
							shownState.m_launchButton.setActive(false, false);
							foreach (MenuButton slotButton in shownState.BoostSlotButtons)
							{
								slotButton.Blink(true);
							}
						}
						else
						{
							GameState closedState = (GameState)Main.m_gameScene.state_game;
							foreach (MenuButton slotButton in closedState.BoostSlotButtons)
							{
								slotButton.Blink(false);
							}
						}
					}, 20f * Main.m_globalSizeScale, -110f * Main.m_globalSizeScale, 260f * Main.m_globalSizeScale, 60f * Main.m_globalSizeScale);
					return false;
				}
			}
			else if (!isInGearShop && Main.selectedMission == 5)
			{
				if (PlayerPrefs.GetInt(Missions.getMissionIdString(0, 5) + "_hasSeenTutorial") != 1)
				{
					UiNotifications.s_oldBoostCount = Options.tracking_shop_boughtBoostCount;
					UiNotifications.nextPopupTimer = Tutorial.s_popupDisplayDelay;
					UiNotifications.AddTextUntilActionCompleted(Strings.get(StringID.TUTO_FUELBALL1), PopupAction.OpenInGameShop, false, null, null, delegate(bool p_beforeDisplay)
					{
						if (p_beforeDisplay)
						{
							GameState shownState = (GameState)Main.m_gameScene.state_game;
							shownState.m_pauseButton.setActive(false, !Main.isAmazonSetTopBox);
							shownState.m_launchButton.setActive(false, false);
							foreach (MenuButton slotButton in shownState.BoostSlotButtons)
							{
								slotButton.Blink(true);
							}
						}
						else
						{
							GameState closedState = (GameState)Main.m_gameScene.state_game;
							foreach (MenuButton slotButton in closedState.BoostSlotButtons)
							{
								slotButton.Blink(false);
							}
						}
					}, 20f * Main.m_globalSizeScale, -110f * Main.m_globalSizeScale, 260f * Main.m_globalSizeScale, 60f * Main.m_globalSizeScale);
					return false;
				}
			}
			else if (Main.selectedMission == 8)
			{
				// No isInGearShop test: outside the gear shop the open-shop hint is queued, inside
				// it the upgrade-bat hint. Both return true while the key is unset.
				if (PlayerPrefs.GetInt(Missions.getMissionIdString(0, 8) + "_hasSeenTutorial") != 1)
				{
					if (isInGearShop)
					{
						// At power level 50 or more the key is written now, so the hint shows this
						// once and its callback grants no coins.
						UiNotifications.s_oldPowerLevel = Options.stat_powerLevel;
						if (Options.stat_powerLevel >= 50)
						{
							PlayerPrefs.SetInt(Missions.getMissionIdString(0, 8) + "_hasSeenTutorial", 1);
						}
						UiNotifications.nextPopupTimer = Tutorial.s_popupDisplayDelay;
						UiNotifications.AddTextUntilActionCompleted(Strings.get(StringID.TUTO_SHOP2), PopupAction.UpgradeBat, false, null, null, delegate(bool p_beforeDisplay)
						{
							if (p_beforeDisplay)
							{
								// Blocking stays on while the shop is locked. Example: at power
								// level 40 the player receives exactly getNextBatPrize() coins,
								// enough for the next bat upgrade.
								Tutorial.mIsBlockingTutorial = true;
								if (Options.stat_powerLevel < 50)
								{
									Options.AddCoins(RabbidItems.getNextBatPrize(), false, false);
								}
								// Category switching, jetpack upgrades, the coin counter and the
								// back button are all turned off, so the only way forward is the
								// blinking bat upgrade.
								GearShop.CanChangeCategory = false;
								GearShop.CanUpgradeJetpack = false;
								if (GearShop.m_coinCounter.m_button != null)
								{
									GearShop.m_coinCounter.m_button.setActive(false, true);
								}
								if (GearShop.m_headerBar.m_backButton != null)
								{
									GearShop.m_headerBar.m_backButton.setActive(false, true);
								}
								if (GearShop.m_upgradeBat != null && GearShop.m_upgradeBat.m_button != null)
								{
									GearShop.m_upgradeBat.m_button.Blink(true);
								}
							}
							else
							{
								// Reverses each change made before display and writes the key, so
								// the shop hint does not return.
								Tutorial.mIsBlockingTutorial = false;
								GearShop.CanChangeCategory = true;
								GearShop.CanUpgradeJetpack = true;
								if (GearShop.m_coinCounter.m_button != null)
								{
									GearShop.m_coinCounter.m_button.setActive(true, true);
								}
								if (GearShop.m_headerBar.m_backButton != null)
								{
									GearShop.m_headerBar.m_backButton.setActive(true, true);
								}
								if (GearShop.m_upgradeBat != null && GearShop.m_upgradeBat.m_button != null)
								{
									GearShop.m_upgradeBat.m_button.Blink(false);
								}
								PlayerPrefs.SetInt(Missions.getMissionIdString(0, 8) + "_hasSeenTutorial", 1);
							}
						}, 0f, -80f * Main.m_globalSizeScale, 150f * Main.m_globalSizeScale, 90f * Main.m_globalSizeScale);
					}
					else
					{
						UiNotifications.nextPopupTimer = Tutorial.s_popupDisplayDelay;
						UiNotifications.AddTextUntilActionCompleted((!ControllerMapping.isControllerConnected()) ? Strings.get(StringID.TUTO_SHOP1) : Strings.get(StringID.TUTO_CONTROLLER_SHOP1), PopupAction.OpenShop, false, null, null, delegate(bool p_beforeDisplay)
						{
							// Set to false while the popup shows and to true once it closes. It
							// stays true until the gear-shop hint's close resets it. At power level
							// 50 or more that hint is skipped, so it stays false.
							Tutorial.mIsBlockingTutorial = !p_beforeDisplay && Options.stat_powerLevel < 50;
							if (p_beforeDisplay)
							{
								((TutorialImageState)Main.m_gameScene.state_tutImage).ShopButton.Blink(true);
							}
						}, 20f * Main.m_globalSizeScale, -110f * Main.m_globalSizeScale, 280f * Main.m_globalSizeScale, 60f * Main.m_globalSizeScale);
					}
					return true;
				}
			}
			else if (!isInGearShop && Main.selectedMission == 9)
			{
				if (PlayerPrefs.GetInt(Missions.getMissionIdString(0, 9) + "_hasSeenTutorial") != 1)
				{
					// Baseline for update's mission 9 check, as for missions 4 and 5.
					UiNotifications.s_oldBoostCount = Options.tracking_shop_boughtBoostCount;
					UiNotifications.nextPopupTimer = Tutorial.s_popupDisplayDelay;
					UiNotifications.AddTextUntilActionCompleted((!ControllerMapping.isControllerConnected()) ? Strings.get(StringID.TUTO_BOOST1) : Strings.get(StringID.TUTO_CONTROLLER_BOOST1), PopupAction.OpenInGameShop, false, null, null, delegate(bool p_beforeDisplay)
					{
						if (p_beforeDisplay)
						{
							GameState shownState = (GameState)Main.m_gameScene.state_game;
							shownState.m_pauseButton.setActive(false, !Main.isAmazonSetTopBox);
							shownState.m_shopButton.setActive(false, true);
							shownState.m_coinCounter.m_button.setActive(false, true);
							shownState.m_launchButton.setActive(false, false);
							foreach (MenuButton slotButton in shownState.BoostSlotButtons)
							{
								slotButton.Blink(true);
							}
						}
						else
						{
							GameState closedState = (GameState)Main.m_gameScene.state_game;
							foreach (MenuButton slotButton in closedState.BoostSlotButtons)
							{
								slotButton.Blink(false);
							}
						}
					}, 20f * Main.m_globalSizeScale, -110f * Main.m_globalSizeScale, 260f * Main.m_globalSizeScale, 60f * Main.m_globalSizeScale);
					return false;
				}
			}
			else if (!isInGearShop && Main.selectedMission == 11 && p_firstMissionStart)
			{
				// Mission 11 and mission 1 alerts show only on the first start and use
				// PopupAction.None, so any dismissal closes them.
				UiNotifications.nextPopupTimer = Tutorial.s_popupDisplayDelay;
				UiNotifications.addPopupNotification(PopupType.Alert, null, Strings.get(StringID.TUTO_FUEL_ECONOMY), Strings.get(StringID.OK), null, PopupAction.None, false, null, null, null, -1f, -1f, -1f, -1f);
				return true;
			}
			else if (!isInGearShop && Main.selectedMission == 1 && p_firstMissionStart)
			{
				UiNotifications.nextPopupTimer = Tutorial.s_popupDisplayDelay;
				UiNotifications.addPopupNotification(PopupType.Alert, null, Strings.get(StringID.TUTO_PAUSE), Strings.get(StringID.OK), null, PopupAction.None, false, null, null, null, -1f, -1f, -1f, -1f);
				return true;
			}
			else if (!isInGearShop && Main.selectedMission == 14)
			{
				if (PlayerPrefs.GetInt(Missions.getMissionIdString(0, 14) + "_hasSeenTutorial") != 1)
				{
					// Skipped after the buy popup has closed this session, so a restart goes
					// straight to the launch hint in update.
					if (!Tutorial.s_hasBoughtBlackHole)
					{
						// Baseline for update's black-hole comparison; a purchase after this point
						// switches update to the launch hint.
						UiNotifications.s_oldBlackHoleCount = Options.tracking_shop_boughtBlackHoleCount;
						UiNotifications.nextPopupTimer = Tutorial.s_popupDisplayDelay;
						UiNotifications.AddTextUntilActionCompleted(Strings.get(StringID.TUTO_SHOP_BLACK_HOLE), PopupAction.OpenInGameShop, false, null, null, delegate(bool p_beforeDisplay)
						{
							if (p_beforeDisplay)
							{
								GameState shownState = (GameState)Main.m_gameScene.state_game;
								shownState.m_pauseButton.setActive(false, !Main.isAmazonSetTopBox);
								shownState.m_shopButton.setActive(false, true);
								shownState.m_coinCounter.m_button.setActive(false, true);
								shownState.m_launchButton.setActive(false, false);
								foreach (MenuButton slotButton in shownState.BoostSlotButtons)
								{
									slotButton.Blink(true);
								}
							}
							else
							{
								GameState closedState = (GameState)Main.m_gameScene.state_game;
								foreach (MenuButton slotButton in closedState.BoostSlotButtons)
								{
									slotButton.Blink(false);
								}
							}
						}, 20f * Main.m_globalSizeScale, -110f * Main.m_globalSizeScale, 260f * Main.m_globalSizeScale, 60f * Main.m_globalSizeScale);
						return false;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the stored flag; only the mission 8 callbacks above change it.
	/// </summary>
	public static bool isTutorialBlocking()
	{
		return Tutorial.mIsBlockingTutorial;
	}
}
