/// <summary>
/// One upgrade of the gear shop, with its buy button.
/// </summary>
public class UpgradeEntry
{
	public MenuButton m_button;
}
