/// <summary>
/// Three language values: En, Fr and CHI, numbered 0 to 2.
/// </summary>
public enum Language
{
	En,
	Fr,
	CHI
}
