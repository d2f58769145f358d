/*
 * Abstract contract for an analytics backend. PropAnalyticsManager holds one subclass instance and
 * forwards each of its static calls to these methods once Init has run.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class PropAnalyticsImplementor
{
	public abstract void Init();
	
	public abstract void LogEvent(string eventName);
	
	public abstract void LogTimedEvent(string eventName);
	
	public abstract void LogEventWithParameters(string eventName, Dictionary<string, string> parameters);
	
	public abstract void LogTimedEventWithParameters(string eventName, Dictionary<string, string> parameters);
	
	public abstract void EndTimedEvent(string eventName);
	
	public abstract void EndTimedEventWithParameters(string eventName, Dictionary<string, string> parameters);
}
