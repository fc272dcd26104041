using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public class BootTests
	{
		private class ActionRecorder : GluiGlobalActionHandler
		{
			public static readonly List<string> Actions = new List<string>();

			public override bool HandleGlobalAction(string action, GameObject sender, object data)
			{
				Actions.Add(action);
				return false;
			}
		}

		[Fact]
		public void BootSceneSendsMenuMain()
		{
			PlayerLoop.Reset();
			ActionRecorder.Actions.Clear();
			new GameObject("recorder", typeof(ActionRecorder));
			Player.Boot.BuildBootScene();
			PlayerLoop.RunFor(0.1f);
			Assert.Contains("Menu_Main", ActionRecorder.Actions);
			Assert.NotNull(DataBundleRuntime.Instance);
		}
	}
}
