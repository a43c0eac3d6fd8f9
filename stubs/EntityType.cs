// Stand-in for the 2D renderer's kinds of entity.
public enum EntityType
{
	UiElement
}
