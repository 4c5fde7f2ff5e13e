using UnityEngine;

public class DisplaySizePlugin
{
	public DisplaySizePlugin ()
	{
	}

	/// <summary>
	/// The display height in pixels.
	/// </summary>
	public static float Height {
		get { return Screen.height; }
	}
}
