namespace Propulsion.Debug
{
	using UnityEngine;

	/// <summary>
	/// Measures the frame rate over half a second at a time into FrameRate, and calls Draw to show
	/// it. A meter that can't show it turns itself off with enabled = false.
	/// </summary>
	public class BaseFrameRateMeter : MonoBehaviour
	{
		/// <summary>
		/// Seconds between measurements.
		/// </summary>
		public float updateInterval = 0.5f;

		/// <summary>
		/// Frames a second, from the last measurement.
		/// </summary>
		protected int FrameRate;

		private int frames;
		private float intervalStart;

		protected virtual void Start()
		{
			frames = 0;
			intervalStart = Time.realtimeSinceStartup;
		}

		void Update()
		{
			frames++;
			float elapsed = Time.realtimeSinceStartup - intervalStart;
			if (elapsed >= updateInterval)
			{
				FrameRate = Mathf.RoundToInt(frames / elapsed);
				frames = 0;
				intervalStart = Time.realtimeSinceStartup;
				Draw();
			}
		}

		protected virtual void Draw()
		{
		}
	}
}
