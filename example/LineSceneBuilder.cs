using UnityEngine;

namespace Example
{
	public static class LineSceneBuilder
	{
		public static void Register()
		{
		}
	}
}
