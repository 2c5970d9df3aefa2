using UnityEngine;
using System.IO;

// Book images: a downloaded file in the documents folder, else the book's image folders under Resources,
// else a blank white placeholder named after the image.
public static class BBResourceLoader
{
	public static Texture imageWithName(string name)
	{
		Texture texture = downloadedImage(name);
		// With no book loaded, only downloaded images or the placeholder are possible.
		BBBook book = BBBookController.instance != null ? BBBookController.instance.book : null;
		if(texture == null && book != null)
		{
			// Searched in this order, and the first texture found wins.
			string[] directories = { book.imagesDirectory(), book.imagesDirectoryHighrez(), book.imagesDirectoryLowrez(), book.resourceDirectory() };
			foreach(string directory in directories)
			{
				if(texture == null && directory != null)
				{
					texture = Resources.Load(directory + name) as Texture;
				}
			}
		}
		if(texture == null)
		{
			Debug.Log("image not found, using a blank placeholder: " + name);
			Texture2D blank = new Texture2D(1, 1, TextureFormat.ARGB32, false);
			blank.SetPixels(new Color[] { Color.white });
			blank.Apply(false, false);
			texture = blank;
		}
		// Named even when it is the placeholder, so the name always matches the request.
		texture.name = name;
		return texture;
	}

	private static Texture downloadedImage(string name)
	{
		// A .png file is tried before a .jpg file.
		foreach(string extension in new string[] { ".png", ".jpg" })
		{
			string path = BBSystemHelper.documentFilePath(name + extension);
			if(File.Exists(path))
			{
				// LoadImage resizes the texture, so the 2 by 2 size is replaced.
				Texture2D texture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
				if(texture.LoadImage(File.ReadAllBytes(path)))
				{
					return texture;
				}
				// If the file cannot be decoded, the texture is freed and the next extension is
				// tried.
				Object.Destroy(texture);
			}
		}
		return null;
	}
}
