using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// A fresh world for each test: nothing alive, no saved prefs, the stand-ins unpaid and filling,
	/// the kept services made again, the example's scenes registered.
	/// </summary>
	public static class World
	{
		public static StringWriter Output;

		public static Player Reset()
		{
			// The services' static constructors create kept objects on first use; run them before
			// the reset destroys everything, then make the services again below.
			object[] first = { AdsManager.instance, FirebaseManager.instance, AppStatusController.instance };
			Host.Reset();
			Host.PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-prefs");
			PlayerPrefs.DeleteAll();
			GoogleMobileAds.Api.AdsStandIn.Reset();
			Store.StoreService.ResetForTest();
			Firebase.Messaging.FirebaseMessaging.ResetForTest();
			// The services create their kept objects in static constructors, which run once per
			// process; Host.Reset destroyed them, so they are made again here the same way.
			AdsManager.instance = Kept<AdsManager>("AdsManager");
			FirebaseManager.instance = Kept<FirebaseManager>("FirebaseManager");
			AppStatusController.instance = Kept<AppStatusController>("AppStatusController");
			IAPManager.instance = new IAPManager();
			SubsManager.instance = new SubsManager();
			PolygonCut.GameController.preMainLevel = PolygonCut.GameController.preLevel = -1;
			LevelDes.instance.needShowHint = false;
			Scenes.Register();
			Output = new StringWriter();
			return new Player(Output);
		}

		/// <summary>The store's test purchase of a product, recorded by the game's own restore.</summary>
		public static void Buy(string productId)
		{
			Store.StoreService.GrantForTest(productId);
			IAPManager.instance.restore(() => { });
		}

		static T Kept<T>(string name) where T : MonoBehaviour
		{
			GameObject g = new GameObject(name);
			UnityEngine.Object.DontDestroyOnLoad(g);
			return g.AddComponent<T>();
		}

		/// <summary>Runs the commands and returns what the player printed.</summary>
		public static string Play(this Player player, params string[] commands)
		{
			int start = Output.GetStringBuilder().Length;
			foreach (string command in commands)
				player.Run(command);
			return Output.ToString().Substring(start);
		}
	}
}
