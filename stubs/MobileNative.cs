// Stands in for the phone's share sheet plug-in: prints what would be shared.
using UnityEngine;

public static class MobileNative {
	public static void ShareImage(Texture2D texture, string text) {
		System.Console.WriteLine("[share] " + text + " (" + texture.width + "x" + texture.height + ")");
	}
}
