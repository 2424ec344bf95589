/*
 * Static state for the icon ad: a store URL and an image file name under the persistent data
 * folder. It counts as ready only when both the file exists and the URL is set, and it turns the
 * file into a sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class IconAd {
	public static string URL;
	public static string IMAGE_NAME = "iconad";

	public static bool IsReady() {
		return File.Exists(ImagePath()) && URL != null;	
	}

	public static Sprite CreateSprite() {
		if (File.Exists(ImagePath())) {
			var bytes = File.ReadAllBytes(ImagePath());
			var tex = new Texture2D(480, 320);
			// LoadImage resizes the texture to the image's real size, so the 480x320 size is only
			// a starting value and the sprite rect follows the loaded size.
			tex.LoadImage(bytes);
			return Sprite.Create(tex, new Rect(0f,0f, tex.width, tex.height), Vector2.zero);
		} 

		return null;
	}

	public static string ImagePath() {
		return Application.persistentDataPath + "/ixmelix/" + IMAGE_NAME;
	}
}
