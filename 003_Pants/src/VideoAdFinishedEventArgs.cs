/*
 * Event data for video ads, whose VideoData dictionary may be null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class VideoAdFinishedEventArgs : EventArgs {
	private Dictionary<string, object> _videoData;
	
	public VideoAdFinishedEventArgs(Dictionary<string, object> d) {
		_videoData = d;
	}
	
	public Dictionary<string,object> VideoData { get { return _videoData; } }
}
