using UnityEngine;

namespace Example
{
	public static class StartSceneBuilder
	{
		public static void Register()
		{
		}
	}
}
