using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Small helpers the scene builders use to lay out objects: a name, a parent, an active state
	/// and the components a script looks up.
	/// </summary>
	public static class Make
	{
		public static GameObject Obj(string name, Transform parent = null, bool active = true)
		{
			GameObject g = new GameObject(name);
			if (parent != null)
				g.transform.SetParent(parent, false);
			g.SetActive(active);
			return g;
		}

		public static T Obj<T>(string name, Transform parent = null, bool active = true) where T : Component
		{
			return Obj(name, parent, active).AddComponent<T>();
		}

		public static GameObject UI(string name, Transform parent, bool active = true)
		{
			GameObject g = Obj(name, parent, active);
			g.AddComponent<RectTransform>();
			return g;
		}

		public static Text Text(string name, Transform parent, string text = "", bool active = true)
		{
			Text t = UI(name, parent, active).AddComponent<Text>();
			t.text = text;
			return t;
		}

		public static Image Image(string name, Transform parent, bool active = true)
		{
			return UI(name, parent, active).AddComponent<Image>();
		}

		/// <summary>
		/// The objects kept across scenes that every scene holds (the first one's copies stay): the
		/// AudioManager with its music and effect sources, the rating, purchase and cross-promotion
		/// popups, and the subscription popup.
		/// </summary>
		public static void KeptPopupsAndAudio()
		{
			AudioManager audio = Obj<AudioManager>("AudioManager");
			audio.audioBG = audio.gameObject.AddComponent<AudioSource>();
			audio.audioEffect = audio.gameObject.AddComponent<AudioSource>();
			RatingPlugins rating = Obj<RatingPlugins>("RatingPlugins");
			rating.ratingPanel = UI("RatingPanel", rating.transform, false);
			rating.ratingPanel.AddComponent<RatingPanelManager>();
			rating.purchasePanel = UI("PurchasePanel", rating.transform, false);
			rating.purchasePanel.AddComponent<ShowPurchasePanel>();
			rating.goPandadomPanel = UI("GoPandadomPanel", rating.transform, false);
			rating.goGarmedexPanel = UI("GoGarmedexPanel", rating.transform, false);
			GameSubsUI subs = Obj<GameSubsUI>("GameSubsUI");
			subs.panel = UI("SubsPanel", subs.transform, false);
		}

		public static Sprite Sprite(string name)
		{
			return new Sprite { name = name };
		}

		public static Sprite[] Sprites(params string[] names)
		{
			Sprite[] sprites = new Sprite[names.Length];
			for (int i = 0; i < names.Length; i++)
				sprites[i] = Sprite(names[i]);
			return sprites;
		}
	}
}
