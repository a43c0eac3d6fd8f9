/// <summary>
/// The gear shop's top bar, with its back button.
/// </summary>
public class GearShopHeaderBar
{
	public MenuButton m_backButton;
}
