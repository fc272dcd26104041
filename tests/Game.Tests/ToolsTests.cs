/*
 * Drives the editor-tool scenes and small timing helpers through the device command runner and
 * checks what they leave behind. Most tests reset the player loop first so each starts from an
 * empty scene. Scene also registers the fight and tool commands before running its lines. Values
 * are read back from the text the runner prints, taking the word after the last space on each
 * line.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.Device;

namespace Game.Tests
{
	public class ToolsTests
	{
		[Fact]
		public void BillboardTurnsWithTheCamera()
		{
			PlayerLoop.Reset();
			// A yaw of 90 degrees turns the camera's forward from +z to +x, and after one 0.1 s
			// wait the billboard's forward is expected to match it.
			string shown = Run("add Camera Camera", "add CameraFacingBillboard Billboard", "set Billboard billboardCamera Camera",
				"set Camera transform.eulerAngles 0,90,0", "wait 0.1", "get Billboard transform.forward");
			Assert.Equal("Billboard transform.forward: (1.0, 0.0, 0.0)", shown.Trim());
		}

		/// <summary>
		/// Registers both the fight and the tool commands on a freshly reset loop, then runs the
		/// given lines and returns everything they printed.
		/// </summary>
		private static string Scene(params string[] lines)
		{
			PlayerLoop.Reset();
			Player.Fight.Register();
			Player.Tools.Register();
			return Run(lines);
		}

		[Fact]
		public void FXViewerSpawnsTheChosenEffectAtTheSpawnPoint()
		{
			string shown = Scene("scene FXViewer", "set FXViewer FXKey EnemyHit.Headshot", "call FXViewer GenerateNewFX", "wait 0.1",
				"set SpawnPoint transform.position 1,0,2", "call FXViewer Spawn", "tree FXViewer");
			Assert.Contains("Grid (0.0, 0.0, 0.0) +82", shown);
			Assert.Single(shown.Split('\n'), l => l.Contains("FX(Clone) (1.0, 0.0, 2.0)"));
			// Besides the one clone moved to the spawn point, exactly four others sit at a y of
			// -100000.
			Assert.Equal(4, shown.Split('\n').Count(l => l.Contains("FX(Clone) (0.0, -100000.0, 0.0)")));
		}

		[Fact]
		public void AnimationViewerHoldsTheClipAtTheScrubTime()
		{
			string shown = Scene("scene CharacterAnimationViewer", "wait 0.1", "call CharacterAnimationViewer PlayAnimation death_head", "wait 0.5",
				"get CharacterAnimationViewer mAnimState.time", "set CharacterAnimationViewer ScrubTime 0.25",
				"set CharacterAnimationViewer EnableScrub true", "wait 0.5", "get CharacterAnimationViewer mAnimState.time", "wait 0.5",
				"get CharacterAnimationViewer mAnimState.time");
			// A line such as "CharacterAnimationViewer mAnimState.time: 0.5" yields "0.5".
			string[] times = shown.Trim().Split('\n').Select(l => l.Substring(l.LastIndexOf(' ') + 1)).ToArray();
			Assert.Equal(0.5f, float.Parse(times[0]), 3);
			// With scrubbing on, the time is held at 0.25 plus one frame's deltaTime, and the
			// third reading half a second later must be the same text.
			Assert.Equal(0.25f + Time.deltaTime, float.Parse(times[1]), 3);
			Assert.Equal(times[1], times[2]);
		}

		[Fact]
		public void TargetDummyFallsOnAHitLiesDownAndGetsUp()
		{
			string[] states = Scene("scene TargetDummy", "call TargetDummy OnHit", "wait 0.5", "get TargetDummy mBrain.GetCurrentState",
				"call TargetDummy OnHit", "wait 1", "get TargetDummy mBrain.GetCurrentState", "wait 2",
				"get TargetDummy mBrain.GetCurrentState", "wait 1", "get TargetDummy mBrain.GetCurrentState").Trim().Split('\n');
			// Falling back, on the ground for TargetDummyDownTime (the hit while falling is ignored), recovering, idle.
			Assert.Equal(new[] { "1", "2", "3", "0" }, states.Select(l => l.Substring(l.LastIndexOf(' ') + 1).Trim()));
		}

		[Fact]
		public void SaveTextureWritesThePngIntoTheDataFolder()
		{
			PlayerLoop.Reset();
			Player.Tools.Register();
			// The file is deleted before the scene runs so that a leftover file cannot pass the
			// test, and deleted again afterwards.
			string file = Application.dataPath + "/Test.png";
			File.Delete(file);
			Run("scene SaveTexture");
			Assert.True(File.Exists(file));
			File.Delete(file);
		}

		[Fact]
		public void InvokeWithDelayRunsOnceTheDelayHasPassed()
		{
			PlayerLoop.Reset();
			int runs = 0;
			new InvokeManager.InvokeWithDelay(() => runs++, 0.5f);
			// 0.4 s is under the 0.5 s delay, and the further 0.2 s takes the total to 0.6 s, past
			// it.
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
			// Holds the first action's continuation: queueing runs the first at once, and the
			// second waits until this is called.
			System.Action finishFirst = null;
			queue.QueueAction(next => { done.Add("first"); finishFirst = next; });
			queue.QueueAction(next => { done.Add("second"); next(); });
			Assert.Equal(new[] { "first" }, done);
			finishFirst();
			Assert.Equal(new[] { "first", "second" }, done);
		}
	}
}
