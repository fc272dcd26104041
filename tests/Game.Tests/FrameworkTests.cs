/*
 * Unit tests of small framework parts, run without booting a device. They check the event broker's
 * delivery of a UI pipe's message, the write-then-read round trip of map story counts and region
 * saves, and the splitting of dot-joined UID strings into numbered components. Only the broker
 * test touches the frame loop, and it resets that first.
 */
using System;
using System.Collections.Generic;
using MobsterShootout.Maps;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class FrameworkTests
	{
		[Fact]
		public void BrokerDeliversThePipesEventToSubscribersUntilTheyUnsubscribe()
		{
			PlayerLoop.Reset();
			new GameObject("broker", typeof(GameEventBroker));
			var button = new GameObject("button", typeof(UIMessageEventPipe));
			var pipe = button.GetComponent<UIMessageEventPipe>();
			pipe.ActionToListenFor = "Menu_Inventory";
			pipe.UIMessageToSend = "inventory_button";
			var seen = new List<string>();
			// The handler records the UIMessage of each event it is given, so the final assert
			// shows exactly which deliveries reached it.
			GameEventBroker.GameEventDelegate handler = (sender, data) => seen.Add(((OnUIObjectSelectedEventData)data).UIMessage);
			GameEventBroker broker = SingletonMonoBehaviour<GameEventBroker>.Instance;
			broker.SubscribeForEvent<OnUIObjectSelectedEventData>(handler);
			// The sends and the event here are arranged so that exactly one message is recorded.
			// The first send matches the pipe's ActionToListenFor, and the pipe posts
			// "inventory_button". The menu-loaded event is of another type, so this handler
			// ignores it. The send after the unsubscribe adds nothing.
			GluiActionSender.SendGluiAction("Menu_Inventory", button, null);
			broker.OnEvent(null, new OnMenuLoadedEventData(OnMenuLoadedEventData.Menu.Inventory));
			broker.UnsubscribeForEvent<OnUIObjectSelectedEventData>(handler);
			GluiActionSender.SendGluiAction("Menu_Inventory", button, null);
			Assert.Equal(new[] { "inventory_button" }, seen);
		}

		[Fact]
		public void SaveRoundTripKeepsMapStoryCountsAndRegionSave()
		{
			var save = new MapStorySave();
			// Each call adds 1, so Boss1 reaches 2 and Boss2 reaches 1. The assert is then that
			// both counts survive Write and Read.
			save.ModifySequencePlayCount("Boss1", 1);
			save.ModifySequencePlayCount("Boss1", 1);
			save.ModifySequencePlayCount("Boss2", 1);
			var loaded = new MapStorySave();
			loaded.Read(save.Write());
			Assert.Equal(2, loaded.GetSequencePlayCount("Boss1"));
			Assert.Equal(1, loaded.GetSequencePlayCount("Boss2"));

			var region = new RegionSaveData { SaveDictionaryKey = "3", DifficultyReached = 2, StartTime = new DateTime(2014, 5, 1, 8, 30, 0, DateTimeKind.Utc) };
			// DifficultyReached starts at 9, so reading 2 proves the read overwrites the field
			// rather than keeping the old value.
			var back = new RegionSaveData { DifficultyReached = 9 };
			back.Read(region.Write());
			Assert.Equal(region.StartTime, back.StartTime);
			Assert.Equal(2, back.DifficultyReached);
			// Reading an empty object sets DifficultyReached back to 0 but leaves StartTime as it
			// was. The next two asserts pin down that difference.
			back.Read("{}");
			Assert.Equal(0, back.DifficultyReached);
			Assert.Equal(region.StartTime, back.StartTime);
		}

		[Fact]
		public void UidSplitsIntoNumberedComponents()
		{
			// The string has four dot-separated parts, one of which is not a number. The component
			// for that part exists but is not valid, so TryGetValue falls back to the default it
			// is given.
			var uid = new UIDData("0.7.x.12");
			Assert.Equal(4, uid.GetNumberOfComponents());
			Assert.Equal(7, uid.GetComponent(UIDComponent.Type.SUB_TYPE).Value);
			Assert.False(uid.GetComponent(UIDComponent.Type.LVL).IsValid);
			Assert.Equal(-1, uid.TryGetValue((int)UIDComponent.Type.LVL, -1));
			Assert.Equal(12, uid.TryGetValue(3, -1));
			// Index 4 is past the last of the four parts, so the call returns null rather than an
			// invalid component.
			Assert.Null(uid.GetComponent(4));
			// The int array constructor joins the numbers with dots, the reverse of the string
			// split above.
			Assert.Equal("3.1.2.5", new UIDData(new[] { 3, 1, 2, 5 }).UID);
		}
	}
}
