using UnityEngine;

namespace Talmenix.Framework.Extension
{
	/// <summary>
	/// Prints a line on the screen for a few seconds; here the screen is the log.
	/// </summary>
	public class ScreenPrinter
	{
		public static void Log(string text, float seconds)
		{
			Debug.Log(text);
		}
	}
}
