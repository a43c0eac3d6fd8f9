/*
 * Checks that a plain start shows the menu scene in MainMenuState with its play, option and misc
 * buttons built, and the daily bonus pop-up already on screen.
 */
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void StartShowsTheMainMenuWithItsButtons()
	{
		start();

		Assert.Same(Main.m_menuScene, Main.m_sceneManager.getCurrentScene());
		MainMenuState menu = Assert.IsType<MainMenuState>(currentState());
		Assert.NotNull(field<MenuButton>(menu, "m_playButton"));
		Assert.NotNull(field<MenuButton>(menu, "m_optionButton"));
		Assert.NotNull(field<MenuButton>(menu, "m_miscButton"));
		Assert.Equal(PopupType.DailyBonus, UiNotifications.popupType);
		Assert.True(UiNotifications.popupOnScreen);
	}
}
