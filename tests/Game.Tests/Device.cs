using System.IO;

namespace Game.Tests
{
	/// <summary>The start's commands as a player types them; what they print.</summary>
	public static class Device
	{
		public static string Run(params string[] lines)
		{
			StringWriter output = new StringWriter();
			foreach (string line in lines)
			{
				Player.Commands.Run(line, output);
			}
			return output.ToString();
		}
	}
}
