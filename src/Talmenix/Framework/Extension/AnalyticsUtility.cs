/*
 * Forwards analytics calls to Umeng.Analytics and echoes each one on screen through ScreenPrinter
 * for 5 seconds. When toHash is true, the event name is replaced by its MD5 hash from FileUtility
 * before sending, but the on-screen echo still shows the plain name. A begin call and its end call
 * must pass the same name and toHash value, or they send different strings.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

namespace Talmenix.Framework.Extension
{
	public class AnalyticsUtility
	{
		public static void Event(string eventName,bool toHash = false)
		{
			// For example, with toHash true Umeng receives the hash string of eventName rather
			// than eventName itself; with false the name passes through unchanged.
			var dataName = toHash ? FileUtility.GetMD5Hash(eventName) : eventName;

			Umeng.Analytics.Event (dataName);
			ScreenPrinter.Log(eventName,5f);
		}
		public static void Event(string eventName,string label,bool toHash = false)
		{
			var dataName = toHash ? FileUtility.GetMD5Hash(eventName) : eventName;

			Umeng.Analytics.Event (dataName, label);
			ScreenPrinter.Log (eventName + " " + label,5f);
		}
		public static void Event(string eventName, Dictionary<string, string> attributes,bool toHash = false)
		{
			var dataName = toHash ? FileUtility.GetMD5Hash(eventName) : eventName;

			var builder = new StringBuilder();
			// With null attributes the loop is skipped, so DebugBuild.Log gets an empty string and
			// null is still passed on to Umeng.
			if (attributes != null) {
				foreach (KeyValuePair<string, string> pair in attributes)
				{
					// Each pair becomes one CRLF-terminated line, so {"level":"3"} logs "level:
					// 3\r\n".
					builder.Append (pair.Key + ": " + pair.Value + "\r\n");
				}
			}
			DebugBuild.Log (builder.ToString ());
			Umeng.Analytics.Event (dataName, attributes);
			ScreenPrinter.Log (eventName,5f);
		}
		public static void EventBegin(string eventName,bool toHash = false)
		{
			var dataName = toHash ? FileUtility.GetMD5Hash(eventName) : eventName;

			Umeng.Analytics.EventBegin (dataName);
			ScreenPrinter.Log (eventName + " 开始",5f);
		}
		public static void EventBegin(string eventName,string label,bool toHash = false)
		{
			var dataName = toHash ? FileUtility.GetMD5Hash(eventName) : eventName;

			Umeng.Analytics.EventBegin (dataName, label);
			ScreenPrinter.Log (eventName + " " + label + " 开始",5f);
		}
		public static void EventEnd(string eventName,bool toHash = false)
		{
			var dataName = toHash ? FileUtility.GetMD5Hash(eventName) : eventName;

			Umeng.Analytics.EventEnd (dataName);
			ScreenPrinter.Log (eventName + " 结束",5f);
		}
		public static void EventEnd(string eventName,string label,bool toHash = false)
		{
			var dataName = toHash ? FileUtility.GetMD5Hash(eventName) : eventName;

			Umeng.Analytics.EventEnd (dataName, label);
			ScreenPrinter.Log (eventName + " " + label + " 结束",5f);
		}
		public static void EventDuration(string eventName, int milliseconds,bool toHash = false)
		{
			var dataName = toHash ? FileUtility.GetMD5Hash(eventName) : eventName;

			Umeng.Analytics.EventDuration (dataName, milliseconds);
			ScreenPrinter.Log (eventName + " " + milliseconds,5f);
		}
		public static void EventDuration(string eventName, string label, int milliseconds,bool toHash = false)
		{
			var dataName = toHash ? FileUtility.GetMD5Hash(eventName) : eventName;

			Umeng.Analytics.EventDuration (dataName, label, milliseconds);
			ScreenPrinter.Log (eventName + " " + label + " " + milliseconds,5f);
		}
		/// <summary>
		/// Page calls have no toHash option, so the page name is always sent as given.
		/// </summary>
		public static void PageBegin(string pageName)
		{
			Umeng.Analytics.PageBegin (pageName);
			ScreenPrinter.Log (pageName + " 开始",5f);
		}
		public static void PageEnd(string pageName)
		{
			Umeng.Analytics.PageEnd (pageName);
			ScreenPrinter.Log (pageName + " 结束",5f);
		}
		public static void Event(string eventName, Dictionary<string,string> attributes, int value,bool toHash = false)
		{
			var dataName = toHash ? FileUtility.GetMD5Hash(eventName) : eventName;

			// Unlike the overload without a value, each pair is logged separately instead of as
			// one joined string.
			if (attributes != null) {
				foreach (KeyValuePair<string, string> pair in attributes) {
					DebugBuild.Log (pair.Key + ": " + pair.Value);
				}
			}
			Umeng.Analytics.Event (dataName, attributes, value);
			// The on-screen echo shows the name and value but not the attributes.
			ScreenPrinter.Log (eventName + " " + value,5f);
		}
	}
}
