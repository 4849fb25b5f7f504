using System;
using System.IO;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// The host's part: registers the scenes and prefabs, opens the scene named on the command line
	/// and plays the engine's player on commands read one per line from a file or standard input.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			string scene = args.Length > 0 ? args[0] : "Start";
			Scenes.Register();
			Player player = new Player(Console.Out);
			if (!player.Open(scene))
				return 1;
			TextReader input = args.Length > 1 ? new StreamReader(args[1]) : Console.IsInputRedirected ? Console.In : null;
			string line;
			bool any = false;
			while (input != null && (line = input.ReadLine()) != null)
			{
				any = true;
				if (!player.Run(line))
					break;
			}
			if (!any)
			{
				Host.RunFrames(5);
				player.Run("page");
			}
			Host.Quit();
			return 0;
		}
	}
}
