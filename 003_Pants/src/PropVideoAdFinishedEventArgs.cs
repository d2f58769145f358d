using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Carries the video data dictionary from a finished or dismissed video ad to subscribers.
/// </summary>
public class PropVideoAdFinishedEventArgs : EventArgs
{
	private Dictionary<string, object> _videoData;

	public PropVideoAdFinishedEventArgs(Dictionary<string, object> d)
	{
		// The dictionary is held by reference, not copied.
		_videoData = d;
	}

	/// <summary>
	/// A dictionary containing some basic data about the video.
	/// </summary>
	/// <value>
	/// The video data.
	/// </value>
	public Dictionary<string, object> VideoData
	{
		get
		{
			return _videoData;
		}
	}
} // class PropVideoAdFinishedEventArgs
