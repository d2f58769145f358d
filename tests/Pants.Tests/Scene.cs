using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in keeps statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pants.Tests
{
	/// <summary>
	/// Each test starts from an empty engine, with PlayerPrefs in a folder of its own, and its log captured.
	/// </summary>
	public abstract class Scene : IDisposable
	{
		protected readonly StringWriter Log = new StringWriter();
		private readonly string _dataPath = Path.Combine(Path.GetTempPath(), "pants-tests-" + Guid.NewGuid().ToString("N"));

		protected Scene()
		{
			// The leaderboards backend is static and outlives the engine's reset, which drops the
			// replies still on their way; each test starts, as the program does, without one.
			if (PropLeaderboardsManager.Implementation != null)
			{
				typeof(PropLeaderboardsPlayGameServices).GetMethod("DisableListeners", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(PropLeaderboardsManager.Implementation, null);
				typeof(PropLeaderboardsManager).GetField("_implementation", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
				typeof(PropLeaderboardsManager).GetField("_isInit", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
			}
			Player.Reset(_dataPath);
			Player.Output = Log;
		}

		public void Dispose()
		{
			Player.Reset(_dataPath);
			Player.Output = null;
			if (Directory.Exists(_dataPath))
			{
				Directory.Delete(_dataPath, true);
			}
		}
	}
}
