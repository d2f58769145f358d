/*
 * Carries one tick's game time and the time elapsed since the previous tick.
 */
using System;

public class PropTimeUpdateEventArgs : EventArgs
{
	public PropTimeUpdateEventArgs(DateTime currentTime, TimeSpan deltaTime)
	{
		CurrentTime = currentTime;
		DeltaTime = deltaTime;
	}

	public DateTime CurrentTime { get; protected set; }
	public TimeSpan DeltaTime { get; protected set; }
}
