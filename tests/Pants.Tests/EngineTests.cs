using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Pants.Tests
{
	/// <summary>
	/// The project's own code running on the engine stand-in.
	/// </summary>
	public class EngineTests : Scene
	{
		/// <summary>
		/// Records the messages that the gesture manager sends to the object it hit.
		/// </summary>
		private class TouchRecorder : MonoBehaviour
		{
			public readonly List<string> messages = new List<string>();

			void OnPress(PropGestureTouch t) { messages.Add("OnPress"); }
			void OnRelease(PropGestureTouch t) { messages.Add("OnRelease"); }
			void OnReleaseOutside(PropGestureTouch t) { messages.Add("OnReleaseOutside"); }
		}

		/// <summary>
		/// Logs each entry and exit with the state object's name, so the test can check their
		/// order.
		/// </summary>
		private class TestState : State<MonoBehaviour>
		{
			public List<string> log;

			public override void EnterState(MonoBehaviour owner) { log.Add("enter " + name); }
			public override void ExitState(MonoBehaviour owner) { log.Add("exit " + name); }
		}

		/// <summary>
		/// An orthographic size of 480 is half the stub's 960-pixel screen height, so one pixel
		/// spans one world unit. The camera at z -500 looks at the origin, putting screen point
		/// (320, 480) on world (0, 0).
		/// </summary>
		private static GameObject MainCamera()
		{
			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>().orthographicSize = 480;
			cam.transform.position = new Vector3(0, 0, -500);
			return cam;
		}

		[Fact]
		public void GestureManagerSendsPressAndReleaseToTheObjectATapHits()
		{
			MainCamera();
			new GameObject("Gestures").AddComponent<PropGestureManager>();
			GameObject hit = new GameObject("Button");
			// A 100-unit box at the origin spans -50 to 50 on x and y. The other box, moved to x
			// 200, spans 150 to 250 on x.
			hit.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
			TouchRecorder recorder = hit.AddComponent<TouchRecorder>();
			GameObject other = new GameObject("Other");
			other.transform.position = new Vector3(200, 0, 0);
			other.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
			TouchRecorder missed = other.AddComponent<TouchRecorder>();
			Player.Frame();

			Assert.True(Player.Tap("Button"));
			// Screen (420, 580) is world (100, 100), which lies outside both boxes. This tap must
			// send nothing, so the button should keep exactly one press and one release.
			Player.Tap(320 + 100, 480 + 100);

			Assert.Equal(new[] { "OnPress", "OnRelease" }, recorder.messages);
			Assert.Empty(missed.messages);
		}

		[Fact]
		public void ComponentPoolPrefillsFromTheRegisteredPrefabAndHandsOutAndTakesBack()
		{
			// The prefab is registered under "Thing", the name the pool gets below. Its collider
			// size of 3 lets the test tell a handed-out item as a copy of it.
			GameObject prefab = Resources.Prefab("Thing");
			prefab.AddComponent<BoxCollider>().size = new Vector3(3, 3, 3);
			ComponentPoolManager pool = new GameObject("Pool").AddComponent<ComponentPoolManager>();
			pool.prefabName = "Thing";
			pool.preAllocate = 2;
			Player.Frame();

			Assert.Equal(2, pool.transform.childCount);
			Transform item = pool.Request();
			Assert.True(item.gameObject.activeSelf);
			// A handed-out item is active and no longer a child of the pool, which is why the
			// pool's child count drops to 1.
			Assert.Null(item.parent);
			Assert.Equal(new Vector3(3, 3, 3), item.GetComponent<BoxCollider>().size);
			Assert.Equal(1, pool.transform.childCount);

			pool.Release(item);
			Assert.False(item.gameObject.activeSelf);
			Assert.Equal(2, pool.transform.childCount);
			// Three requests against two pooled items still give three items, so an empty pool
			// keeps handing out items rather than failing. Afterwards no children are left.
			Assert.Equal(3, new[] { pool.Request(), pool.Request(), pool.Request() }.Length);
			Assert.Equal(0, pool.transform.childCount);
		}

		[Fact]
		public void StateMachineExitsBeforeEnteringAndHonoursTheVeto()
		{
			List<string> log = new List<string>();
			GameObject go = new GameObject("Machine");
			StateMachine<MonoBehaviour> machine = go.AddComponent<StateMachine<MonoBehaviour>>();
			TestState a = new GameObject("A").AddComponent<TestState>();
			TestState b = new GameObject("B").AddComponent<TestState>();
			a.log = b.log = log;

			machine.ChangeState(machine, a);
			machine.ChangeState(machine, b);
			// A veto on the current state blocks the change to a: there is no "exit B", no "enter
			// A", and the current and last states stay as they were.
			b.CanChangeState = target => false;
			machine.ChangeState(machine, a);

			Assert.Equal(new[] { "enter A", "exit A", "enter B" }, log);
			Assert.Equal(b, machine.CurrentState);
			Assert.Equal(a, machine.LastState);
		}

		[Fact]
		public void RepeatingInvokeFiresOnTime()
		{
			PropTimeManager clock = new GameObject("Clock").AddComponent<PropTimeManager>();
			int ticks = 0;
			System.EventHandler<PropTimeUpdateEventArgs> tick = (s, e) => ticks++;
			PropTimeManager.updateEvent += tick;
			try
			{
				clock.EventInterval = 1;
				// With a one-second interval: 0.9 s gives no tick, 0.9 + 0.2 = 1.1 s gives the
				// first, and 2.1 s gives the second.
				Player.Step(0.9f);
				Assert.Equal(0, ticks);
				Player.Step(0.2f);
				Assert.Equal(1, ticks);
				Player.Step(1);
				Assert.Equal(2, ticks);
			}
			finally
			{
				// updateEvent is static, so the handler is removed even when an assertion fails;
				// otherwise later tests would keep calling it.
				PropTimeManager.updateEvent -= tick;
			}
		}
	}
}
