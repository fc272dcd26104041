using System;
using System.IO;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// The start: does the engine's part as a device would. It builds the boot scene from the game's real classes,
	/// runs frames, and reads commands from standard input or from a file named as the first argument, one a line:
	///   wait &lt;seconds&gt;   runs frames for that many game seconds
	///   action &lt;name&gt;    taps the button that sends a Glui action (or sends it as a scene button would)
	///   screen           prints the open screens with their shown texts and buttons
	///   quit             ends the program
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
			Boot.BuildBootScene();
			Tools.Register();
			PlayerLoop.RunFrame();
			string line;
			while ((line = input.ReadLine()) != null)
			{
				if (!Commands.Run(line, Console.Out))
				{
					break;
				}
			}
			return 0;
		}
	}
}
