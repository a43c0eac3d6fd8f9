/// <summary>
/// Keys of InfoConsole's message lists. Trackings is the only category.
/// </summary>
public enum InfoConsoleCategory
{
	Trackings
}
