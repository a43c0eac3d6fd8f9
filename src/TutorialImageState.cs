/// <summary>
/// The game scene's state while a start-of-mission tutorial pop-up is shown.
/// </summary>
public class TutorialImageState : State
{
	public MenuButton ShopButton;
}
