using UnityEngine;

namespace Example
{
	public static class SliceScenesBuilder
	{
		public static void Register()
		{
		}
	}
}
