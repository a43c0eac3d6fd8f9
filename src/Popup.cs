/*
 * Plain data for one popup: its kind, texts, image, follow-up action, pause flag, entities to
 * pulse, callback and box geometry.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Being a struct, assigning a Popup copies its fields, but both copies still share the same lists
/// and callback delegate.
/// </summary>
public struct Popup
{
    public delegate void CallbackDelegate(bool p_beforeDisplay);

	public PopupType 	type;
	public string		text;
	public string		title;
	public string		button1Text;
	public string		button2Text;
	public string		imageFilename;
	public int			val;
	public PopupAction	m_action;
	public bool 		m_pauseGameWhileDisplayed;
	public List<int>	m_pulseEntityIds;
	public List<FEntityEngine>	m_pulseEntityEngines;
	public CallbackDelegate m_callback;
	public float 		m_boxPositionX;
	public float 		m_boxPositionY;
	public float 		m_boxWidth;
	public float 		m_boxHeight;
}

public enum PopupType
{
    /// <summary>
    /// Each value is set explicitly, so reordering members keeps their numbers.
    /// </summary>
    InAppPurchaseProcessing         = 0,
    GearShopConfirmBuy              = 1,
    GreetingImage                   = 2,
    LevelUnlock                     = 3,
    TextWhileActionNotCompleted     = 4,
    Alert                           = 5,
    Question                        = 6,
    MissionUnlock2Choice            = 7,
    RemindBlackHole                 = 8,
    DailyBonus                      = 9,
    PromotionalPage                 = 10,
    CSPage                          = 11,
    ExitConfirmation                = 12,
}

public enum PopupAction
{
	/// <summary>
	/// Only None is numbered; the rest count up from 1 in order, so inserting a member renumbers
	/// every member after it.
	/// </summary>
	None 			= 0,
	LaunchFlyingRabbit,
	Touch,
	RefillFuel,
	OpenShop,
	UpgradeBat,
	OpenInGameShop,
	BuyBoost,
	BuyBlackHole,
	UnlockPlanet,
	UnlockMissions,
	ShowRewards,
}
