/*
 * Exercises touch gestures, clock-driven timers, resource generation, weighted random picks and
 * kerning-line parsing through a simulated player. Each gesture test attaches a recorder to a
 * recognizer before the player drags. Each clock test builds a PropTimeManager, sets its event
 * interval, starts the component and then steps time. The static timeScale is reset in a finally
 * block so that later tests run at normal speed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Pants.Tests
{
	public class TimeGestureRuleTests : GuiScene
	{
		/// <summary>
		/// Assigns a handler, replacing any earlier one, that appends each reported state. The
		/// returned list grows as the recognizer fires, so it must be set up before input is
		/// driven.
		/// </summary>
		private static List<PropGestureRecognizerState> Record(PropGestureRecognizer recognizer)
		{
			List<PropGestureRecognizerState> states = new List<PropGestureRecognizerState>();
			recognizer.gestureRecognizerEventHandler = r => states.Add(r.state);
			return states;
		}

		[Fact]
		public void HoldAndLongPressBeginAndEndOnAHeldTouch()
		{
			GameObject go = new GameObject("Gestures");
			List<PropGestureRecognizerState> hold = Record(go.AddComponent<PropHoldGestureRecognizer>());
			List<PropGestureRecognizerState> longPress = Record(go.AddComponent<PropLongPressGestureRecognizer>());
			// A hold that requires its collider starts no gesture for a touch off it.
			GameObject boxed = new GameObject("Boxed");
			boxed.AddComponent<BoxCollider>().size = new Vector3(10, 10, 1);
			PropHoldGestureRecognizer boxedHold = boxed.AddComponent<PropHoldGestureRecognizer>();
			boxedHold.requireCollision = true;
			List<PropGestureRecognizerState> offCollider = Record(boxedHold);
			Player.Frame();

			// Starting and ending at (300, 300) keeps the touch still, so the drag acts as a held
			// touch. The test expects that point to lie off the boxed collider, which is why
			// offCollider stays empty.
			Player.Drag(300, 300, 300, 300, 1);

			Assert.Equal(PropGestureRecognizerState.Began, hold[0]);
			Assert.Equal(PropGestureRecognizerState.Changed, hold[1]);
			Assert.Equal(PropGestureRecognizerState.Ended, hold[hold.Count - 1]);
			Assert.Equal(PropGestureRecognizerState.Began, longPress[0]);
			Assert.Equal(PropGestureRecognizerState.Ended, longPress[longPress.Count - 1]);
			// The long press reports more than just Began and Ended: between 10 and 20 states in
			// all over the held touch.
			Assert.InRange(longPress.Count, 10, 20);
			Assert.Empty(offCollider);
		}

		[Fact]
		public void TimerCountsDownOnTheClocksTicksAndCompletes()
		{
			PropTimeManager clock = new GameObject("Clock").AddComponent<PropTimeManager>();
			clock.EventInterval = 0.1f;
			PropTimer timer = new GameObject("Timer").AddComponent<PropTimer>();
			int completed = 0;
			timer.timerCompletedEvent = t => completed++;
			// A one-hour duration keeps the timer active after a quarter second at scale 1, with
			// the remaining time still between 59 minutes and an hour.
			timer.Duration = TimeSpan.FromHours(1);
			timer.StartTimer();
			try
			{
				Player.Step(0.25f);
				Assert.Equal(PropTimer.ActivityState.Active, timer.State);
				Assert.InRange(timer.TimeRemaining, TimeSpan.FromMinutes(59), TimeSpan.FromHours(1));

				// The large static scale makes the next quarter-second step pass the remaining
				// hour. Because the value is shared by every test, the finally block puts it back
				// to 1.
				PropTimeManager.timeScale = 36000000;
				Player.Step(0.25f);
			}
			finally
			{
				PropTimeManager.timeScale = 1;
			}

			Assert.Equal(PropTimer.ActivityState.Complete, timer.State);
			// Completion fires the event once even though the step overshoots the duration by far,
			// and Progress stops at 1.
			Assert.Equal(1, completed);
			Assert.Equal(1f, timer.Progress);
		}

		[Fact]
		public void ResourceGeneratorFillsToItsLimitCollectsAndKeepsItsState()
		{
			PropTimeManager clock = new GameObject("Clock").AddComponent<PropTimeManager>();
			clock.EventInterval = 0.1f;
			PropResourceGenerator generator = new GameObject("Generator").AddComponent<PropResourceGenerator>();
			generator.ResourceLimit = 50;
			generator.StartResourceGeneration();
			try
			{
				// The scale makes one step enough to fill the generator to its limit, and
				// ResourceAmount stops at 50 rather than going past it.
				PropTimeManager.timeScale = 1000000;
				Player.Step(0.25f);
			}
			finally
			{
				PropTimeManager.timeScale = 1;
			}
			Assert.Equal(50, generator.ResourceAmount);
			Assert.Equal(PropResourceGenerator.ActivityState.Full, generator.State);
			// The snapshot is taken before collecting. Loading it into a fresh generator therefore
			// restores the full 50 and the limit, even though the original has been emptied.
			Hashtable saved = generator.Save();

			Assert.Equal(50, generator.CollectResources());
			Assert.Equal(0, generator.ResourceAmount);
			PropResourceGenerator copy = new GameObject("Copy").AddComponent<PropResourceGenerator>();
			copy.Load(saved);
			Assert.Equal(50, copy.ResourceAmount);
			Assert.Equal(50, copy.ResourceLimit);
		}

		[Fact]
		public void RouletteSpinsPickByWeight()
		{
			// A fixed seed makes the 4000 spins repeatable, so the ±150 ranges around the expected
			// counts give the same result on every run.
			UnityEngine.Random.InitState(7);
			int[] picks = new int[3];
			for (int i = 0; i < 4000; i++)
			{
				// Weights 1, 3 and 0 sum to 4, so out of 4000 spins the expected counts are 1000,
				// 3000 and 0. An index with zero weight must never be picked.
				picks[PropRoulette.Spin(new float[] { 1, 3, 0 })]++;
			}

			Assert.InRange(picks[0], 850, 1150);
			Assert.InRange(picks[1], 2850, 3150);
			Assert.Equal(0, picks[2]);

			int[] weighted = new int[4];
			int[] even = new int[2];
			for (int i = 0; i < 4000; i++)
			{
				// This uses the int overload. Weights 0, 1, 0, 3 give about 1000 picks to index 1
				// and none to the zero-weight indices, while equal weights 2, 2 split about 2000
				// each.
				weighted[PropRoulette.Spin(new int[] { 0, 1, 0, 3 })]++;
				even[PropRoulette.Spin(new int[] { 2, 2 })]++;
			}
			Assert.Equal(0, weighted[0] + weighted[2]);
			Assert.InRange(weighted[1], 850, 1150);
			Assert.InRange(even[0], 1850, 2150);
		}

		[Fact]
		public void KerningParsesItsLine()
		{
			// The line holds key=value pairs, and the test checks that first, second and a
			// negative amount parse as integers.
			PropKerning kerning = new PropKerning("kerning first=65 second=86 amount=-2");

			Assert.Equal(65, kerning.First);
			Assert.Equal(86, kerning.Second);
			Assert.Equal(-2, kerning.Amount);
		}
	}
}
