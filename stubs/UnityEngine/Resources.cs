using System;
using System.IO;

// Stand-in for the Unity engine's Resources: loads a file of src/Resources (copied beside the
// program) by its name without extension. A .png gives a Texture2D of the image's size, any
// other file a TextAsset.
namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path)
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
			string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, path + ".*") : new string[0];
			if (files.Length == 0)
				return null;
			if (files[0].EndsWith(".png"))
			{
				byte[] header = new byte[24];
				using (FileStream stream = File.OpenRead(files[0]))
					stream.Read(header, 0, 24);
				Texture2D texture = new Texture2D();
				texture.name = path;
				texture.width = (header[16] << 24) | (header[17] << 16) | (header[18] << 8) | header[19];
				texture.height = (header[20] << 24) | (header[21] << 16) | (header[22] << 8) | header[23];
				return texture;
			}
			TextAsset asset = new TextAsset();
			asset.name = path;
			asset.text = File.ReadAllText(files[0]);
			return asset;
		}
	}
}
