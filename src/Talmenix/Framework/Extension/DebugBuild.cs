/*
 * Passes the text straight to Unity's Debug.Log.
 */
using UnityEngine;

namespace Talmenix.Framework.Extension
{
	public class DebugBuild
	{
		public static void Log(string text)
		{
			Debug.Log(text);
		}
	}
}
