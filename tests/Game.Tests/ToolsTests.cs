using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ToolsTests
	{
		private static string Run(params string[] lines)
		{
			var output = new StringWriter();
			foreach (string line in lines)
			{
				Player.Commands.Run(line, output);
			}
			return output.ToString();
		}

		[Fact]
		public void BillboardTurnsWithTheCamera()
		{
			PlayerLoop.Reset();
			string shown = Run("add Camera Camera", "add CameraFacingBillboard Billboard", "set Billboard billboardCamera Camera",
				"set Camera transform.eulerAngles 0,90,0", "wait 0.1", "get Billboard transform.forward");
			Assert.Equal("Billboard transform.forward: (1.0, 0.0, 0.0)", shown.Trim());
		}

		[Fact]
		public void SaveTextureWritesThePngIntoTheDataFolder()
		{
			PlayerLoop.Reset();
			Player.Tools.Register();
			string file = Application.dataPath + "/Test.png";
			File.Delete(file);
			Run("scene SaveTexture");
			byte[] png = File.ReadAllBytes(file);
			File.Delete(file);
			Assert.Equal(new byte[] { 137, 80, 78, 71 }, png[0..4]);
		}

		[Fact]
		public void InvokeWithDelayRunsOnceTheDelayHasPassed()
		{
			PlayerLoop.Reset();
			int runs = 0;
			new InvokeManager.InvokeWithDelay(() => runs++, 0.5f);
			PlayerLoop.RunFor(0.4f);
			Assert.Equal(0, runs);
			PlayerLoop.RunFor(0.2f);
			Assert.Equal(1, runs);
		}

		[Fact]
		public void QueuedActionWaitsForTheOneBeforeToFinish()
		{
			var done = new List<string>();
			var queue = new QueuedActionList();
			System.Action finishFirst = null;
			queue.QueueAction(next => { done.Add("first"); finishFirst = next; });
			queue.QueueAction(next => { done.Add("second"); next(); });
			Assert.Equal(new[] { "first" }, done);
			finishFirst();
			Assert.Equal(new[] { "first", "second" }, done);
		}
	}
}
