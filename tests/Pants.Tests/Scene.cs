using System;
using System.IO;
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
