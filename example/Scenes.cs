using UnityEngine;

namespace Example
{
	/// <summary>
	/// Registers every scene builder and the prefabs the scripts load.
	/// </summary>
	public static class Scenes
	{
		public static void Register()
		{
			StartSceneBuilder.Register();
			SliceScenesBuilder.Register();
			LineSceneBuilder.Register();
			Host.RegisterScene("demo_menu", () => { });
		}
	}
}
