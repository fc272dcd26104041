/*
 * Tests of the FSM's call order and of the weighted random pick. A logging state records each FSM
 * callback in a shared list, so one assert can check the whole order of init, enter, update,
 * resume and exit. The weighted group test seeds UnityEngine.Random to show two things: the picks
 * follow the weights, and a pick repeats exactly after the same reseed.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class FsmTests
	{
		/// <summary>
		/// The state adds its name and the callback to the shared log. For enter and exit it also
		/// adds the number of the state it came from or goes to, so the log records the transitions
		/// themselves.
		/// </summary>
		private class Logged : DoNothingState
		{
			private readonly string mName;
			private readonly List<string> mLog;

			public Logged(string name, List<string> log)
			{
				mName = name;
				mLog = log;
			}

			public override void Init(FSM fsm) { mLog.Add(mName + ".Init"); }
			public override void OnEnter(FSM fsm, int prevState) { mLog.Add(mName + ".Enter" + prevState); }
			public override void OnExit(FSM fsm, int nextState) { mLog.Add(mName + ".Exit" + nextState); }
			public override void OnUpdate(FSM fsm) { mLog.Add(mName + ".Update"); }
			public override void OnResumeFromInterrupt(FSM fsm) { mLog.Add(mName + ".Resume"); }
		}

		[Fact]
		public void QueuedStateChangesOnUpdateAndInterruptedStateResumesUnlessLeft()
		{
			var log = new List<string>();
			var fsm = new FSM();
			fsm.RegisterState(AIBrain.MoveStates.Wait, new Logged("Wait", log));
			fsm.RegisterState(AIBrain.MoveStates.Walk, new Logged("Walk", log));
			fsm.RegisterStateCallback(AIBrain.MoveStates.Walk, FSM.StateCallBackType.OnPreEnterCallBack, () => log.Add("Walk.PreEnter"));
			// Queuing does not switch states: the current state stays -1 until the next UpdateFSM,
			// yet IsCurrentOrQueuedState already counts the queued one.
			fsm.QueueState(AIBrain.MoveStates.Wait);
			Assert.Equal(-1, fsm.GetCurrentState());
			Assert.True(fsm.IsCurrentOrQueuedState(AIBrain.MoveStates.Wait));
			// Trace of the expected log. Registering ran Init on both states. The first update
			// enters Wait from -1 and updates it. An interrupt followed by an update gives Resume
			// and then Update. The second interrupt is overtaken by the queued Walk: Wait exits
			// toward 1, the pre-enter callback runs, and Walk enters from 0. Wait therefore never
			// logs a second Resume.
			fsm.UpdateFSM();
			fsm.Interrupt();
			fsm.UpdateFSM();
			fsm.Interrupt();
			fsm.QueueState((int)AIBrain.MoveStates.Walk);
			fsm.UpdateFSM();
			Assert.Equal(-1, fsm.GetQueuedState());
			Assert.Equal(new[] { "Wait.Init", "Walk.Init", "Wait.Enter-1", "Wait.Update", "Wait.Resume", "Wait.Update",
				"Wait.Exit1", "Walk.PreEnter", "Walk.Enter0", "Walk.Update" }, log);
		}

		[Fact]
		public void WeightedPickFollowsWeightsWithASeededRandom()
		{
			// The weights total 10, so "common" should come up about 9 in 10 times, about 900 of
			// 1000 picks, while a weight of 0 is never picked. The range 850 to 950 allows for
			// chance.
			var group = new WeightedObjectGroup<string>();
			group.AddObject("never", 0f);
			group.AddObject("rare", 1f);
			group.AddObject("common", 9f);
			UnityEngine.Random.seed = 42;
			var counts = new Dictionary<string, int> { { "never", 0 }, { "rare", 0 }, { "common", 0 } };
			for (int i = 0; i < 1000; i++)
			{
				counts[group.PickOne()]++;
			}
			Assert.Equal(0, counts["never"]);
			Assert.InRange(counts["common"], 850, 950);
			// Reseeding with the same value before each call shows that PickOne and
			// PickAndRemoveOne choose alike from the same random stream. The removal then leaves 2
			// of the 3 entries.
			UnityEngine.Random.seed = 42;
			string first = group.PickOne();
			UnityEngine.Random.seed = 42;
			Assert.Equal(first, group.PickAndRemoveOne());
			Assert.Equal(2, group.Count);
		}
	}
}
