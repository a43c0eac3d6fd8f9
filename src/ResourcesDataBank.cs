/*
 * A single instance is built on the first read of Instance, and later reads return that same
 * object. Each field starts as a fresh Material or FontProperties for the engines to draw with.
 */
using UnityEngine;

/// <summary>
/// The materials (sprite sheets and font textures) and font descriptions the engines draw with.
/// </summary>
public class ResourcesDataBank
{
	private static ResourcesDataBank s_instance;

	public static ResourcesDataBank Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new ResourcesDataBank();
			}
			return s_instance;
		}
	}

	/// <summary>
	/// The three font materials pair by name with the three FontProperties below, as a font engine
	/// takes both.
	/// </summary>
	public Material ChineseFontMaterial = new Material();
	public Material BillyFontMaterial = new Material();
	public Material NotificationFontMaterial = new Material();
	public Material MenuSheet3Material = new Material();
	public Material MenuSheet4Material = new Material();
	public Material ShopSheetMaterial = new Material();
	public Material InGameShopSheetMaterial = new Material();
	public Material TutorialMaterial = new Material();
	public FontProperties ChineseFontProperties = new FontProperties();
	public FontProperties BillyFontProperties = new FontProperties();
	public FontProperties NotificationFontProperties = new FontProperties();
}
