// Stand-in for the sign-in/social SDK: Init initializes at once and calls back.
using System;

namespace Facebook.Unity
{
	public delegate void InitDelegate ();

	public delegate void HideUnityDelegate (bool isUnityShown);

	public static class FB
	{
		public static bool IsInitialized { get; private set; }

		public static void Init (InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
		{
			Console.WriteLine ("[FB] Init");
			IsInitialized = true;
			onInitComplete?.Invoke ();
		}

		public static void ActivateApp ()
		{
			Console.WriteLine ("[FB] ActivateApp");
		}
	}
}
