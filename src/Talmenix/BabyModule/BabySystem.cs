using UnityEngine;

namespace Talmenix.BabyModule
{
	public class BabySystem
	{
		/// <summary>
		/// The "press back again to quit" tip in the system language: Chinese, else English.
		/// </summary>
		public static string GetCurrentLanguageEscapeTip()
		{
			SystemLanguage language = Application.systemLanguage;
			if (language == SystemLanguage.Chinese || language == SystemLanguage.ChineseSimplified || language == SystemLanguage.ChineseTraditional)
			{
				return "再按一次退出";
			}
			return "Press back again to quit";
		}
	}
}
