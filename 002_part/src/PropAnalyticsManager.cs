/*
 * A persistent Unity component that builds the analytics backend and exposes static entry points
 * around it. Awake keeps the object across scene loads, and Reset creates a
 * PropAnalyticsFlurryAndroid from the Android key. The static Init then starts the backend once.
 * Every logging method forwards only while the shared _isInit flag is set, and otherwise logs a
 * warning. OnApplicationPause ends the session on pause and restarts it on resume, except in the
 * macOS player and editor.
 */
using UnityEngine;
using System.Collections.Generic;

public class PropAnalyticsManager : MonoBehaviour
{
	public string iOSAnalyticsID;
	public bool iOSUseLocation;
	
	public string androidAnalyticsID;
	/// <summary>
	/// The key actually passed to the backend. Reset copies it from androidAnalyticsID, and
	/// OnApplicationPause reuses it when it rebuilds the backend.
	/// </summary>
	string AnalyticsID;
	
	public string WP8AnalyticsID;
	
	/// <summary>
	/// Static, so every manager instance shares it; it is set only after the backend's Init
	/// returns.
	/// </summary>
	private static bool _isInit = false;
	public static bool IsInit
	{
		get { return _isInit; }
	}
	
	private static PropAnalyticsImplementor _implementation;
	
	void Awake()
	{
		DontDestroyOnLoad(this);
		Reset ();
	}
	
	protected void OnApplicationPause(bool theState)
	{
		if (theState) {
			if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
				return;
			if (_implementation != null)
				FlurryAndroid.onEndSession();
		} else {
			if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
				return;
			if (_implementation != null) 
			{
				// Clearing the flag lets Init start a fresh session on resume instead of returning
				// early.
				_isInit = false;
				Init();
			} 
			else 
			{
				//creates a new one if it was disabled before
				_implementation = new PropAnalyticsFlurryAndroid(AnalyticsID);
				Init();
			}
		}
	}
	
	public static void Init()
	{
		if (!_isInit) {
			if (_implementation == null) {
				// With no backend the flag stays false, so later logging calls only warn.
				return;
			}
			_implementation.Init();
			_isInit = true;
		}
	}
	
	public void Reset()
	{
		AnalyticsID = androidAnalyticsID;
		_implementation = new PropAnalyticsFlurryAndroid(AnalyticsID);
	}
	
	public static void LogEvent(string eventName)
	{
		if (_isInit) {
			_implementation.LogEvent(eventName);
		} else {
			InitializationWarning();
		}
	}
	
	public static void LogTimedEvent(string eventName)
	{
		if (_isInit) {
			_implementation.LogTimedEvent(eventName);
		} else {
			InitializationWarning();
		}
	}
	
	public static void LogEventWithParameters(string eventName, Dictionary<string, string> parameters)
	{
		if (_isInit) {
			_implementation.LogEventWithParameters(eventName, parameters);
		} else {
			InitializationWarning();
		}
	}
	
	public static void LogTimedEventWithParameters(string eventName, Dictionary<string, string> parameters)
	{
		if (_isInit) {
			_implementation.LogTimedEventWithParameters(eventName, parameters);
		} else {
			InitializationWarning();
		}
	}
	
	public static void EndTimedEvent(string eventName)
	{
		if (_isInit) {
			_implementation.EndTimedEvent(eventName);
		} else {
			InitializationWarning();
		}
	}
	
	public static void EndTimedEventWithParameters(string eventName, Dictionary<string, string> parameters)
	{
		if (_isInit) {
			_implementation.EndTimedEventWithParameters(eventName, parameters);
		} else {
			InitializationWarning();
		}
	}
	
	private static void InitializationWarning()
	{
		Debug.LogWarning("WARNING: Using PropAnalytics API without initialization! PropAnalytics will not track data until it is initialized. (PropAnalytics currently is not supported in the Unity Editor).");
	}
}
