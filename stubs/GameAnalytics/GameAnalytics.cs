// Stand-in for the analytics SDK: each event is printed and kept in Events.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
	public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

	public enum GAResourceFlowType { Undefined, Source, Sink }

	public class GameAnalytics : MonoBehaviour
	{
		// Stand-in read-back: every event sent, e.g. "design spin_coins 50".
		public static List<string> Events = new List<string> ();

		/// <summary>
		/// Here each event is only printed and kept in Events; the real SDK sends its events to the
		/// GameAnalytics service.
		/// </summary>
		static void Send (string e)
		{
			Events.Add (e);
			Console.WriteLine ("[GameAnalytics] " + e);
		}

		public static void NewDesignEvent (string eventName)
		{
			Send ("design " + eventName);
		}

		public static void NewDesignEvent (string eventName, float eventValue)
		{
			Send ("design " + eventName + " " + eventValue);
		}

		public static void NewProgressionEvent (GAProgressionStatus progressionStatus, string progression01)
		{
			Send ("progression " + progressionStatus + " " + progression01);
		}

		public static void NewResourceEvent (GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
		{
			Send ("resource " + flowType + " " + currency + " " + amount + " " + itemType + " " + itemId);
		}
	}
}
