/*
 * Supplies the game clock: a static CurrentTime equal to local time plus an offset, and a
 * repeating tick that raises updateEvent with that time and the real time since the previous tick.
 * Awake stores the instance in sharedInstance. Enabling zeroes the offset and marks the manager
 * initialized, which starts the tick and raises initializedEvent, while disabling stops the tick.
 * LoadServerTime can replace the offset with the gap between a server tick count and local time.
 * Timers such as PropTimer subscribe to updateEvent.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class PropTimeManager : MonoBehaviour
{
    public static PropTimeManager sharedInstance = null;
    public static event EventHandler initializedEvent = null;
    public static event EventHandler failedToInitializeEvent = null;
    public static event EventHandler<PropTimeUpdateEventArgs> updateEvent = null;

    /// <summary>
    /// Local time at the last tick; OnTimeInterval measures deltas from it.
    /// </summary>
    private static DateTime lastTime;
    /// <summary>
    /// Added to local time to form CurrentTime; zero until a server time is loaded.
    /// </summary>
    private static TimeSpan offsetTime;
    
    [SerializeField] private float _eventInterval;
    private static bool _initialized = false;

    public string serverURL = "http://203.0.113.10/ServerTime/Game/Time";

    //time scale reduction for testing (1 = normall speed, > 1 = faster than normal)
    public static int timeScale = 1;
    
    public static DateTime CurrentTime
    {
        get
        {
            return DateTime.Now.Add(offsetTime);
        }
    }

    public float EventInterval
    { 
        set
        {
            // An unchanged interval keeps the running schedule instead of restarting it.
            if (Mathf.Approximately(_eventInterval, value))
            {
                return;
            }
            
            _eventInterval = value;
            
            // InvokeRepeating looks the method up by name, so renaming OnTimeInterval silently
            // stops ticks.
            if (IsInvoking("OnTimeInterval"))
            {
                CancelInvoke("OnTimeInterval");                
            }
            
            // Zero or negative leaves ticking stopped; positive restarts it, with the first tick
            // after one full interval.
            if (_eventInterval > 0f)
            {
                InvokeRepeating("OnTimeInterval", _eventInterval, _eventInterval);
            }
        }
        get
        {
            return _eventInterval;
        }
    }

    public static bool Initialized
    {
        protected set
        {
            if (_initialized == value)
            {
                return;
            }
            
            _initialized = value;
            
            // Only the false-to-true change starts the clock and raises initializedEvent, so each
            // enable raises it once.
            if (_initialized)
            {
                sharedInstance.StartClock();
                
                if (initializedEvent != null)
                {
                    initializedEvent(sharedInstance, EventArgs.Empty);
                }
            }
        }
        get
        {
            return _initialized;
        }
    }

    void Awake()
    {
        sharedInstance = this;
    }

    void OnEnable()
    {
        lastTime = DateTime.Now;

        offsetTime = new TimeSpan(0L);
        Initialized = true;
    }
    
    void OnDisable()
    {
        StopAllCoroutines();
        CancelInvoke("OnTimeInterval");

        Initialized = false;
    }
    
    private void StartClock()
    {
        if (EventInterval > 0f)
        {
            sharedInstance.InvokeRepeating("OnTimeInterval", EventInterval, EventInterval);
        }
    }
    
    private IEnumerator LoadServerTime() 
    { 
        var www = new WWW(serverURL);
        yield return www;
        
        if (www.error != null)
        {
            if (failedToInitializeEvent != null)
            {
                failedToInitializeEvent(www, EventArgs.Empty);
            }
            
            yield break;
        }     
        
        string text = www.text;         
        if (String.IsNullOrEmpty(text))
        {
            if (failedToInitializeEvent != null)
            {
                failedToInitializeEvent(www, EventArgs.Empty);
            }
            
            yield break;
        }               
        
        // The body is parsed as a tick count, and non-numeric text makes Convert.ToInt64 throw.
        // Example: server 10:00:05 and local 10:00:00 give an offset of +5 s.
        long ticks = Convert.ToInt64(text);
        var serverTime = new DateTime(ticks);

        lastTime = DateTime.Now;
        offsetTime = serverTime - lastTime;
        // When OnEnable has already set Initialized, this changes nothing and raises no event.
        Initialized = true;
    }
    
    private void OnTimeInterval()
    {
        // The delta uses local time, unaffected by the offset; with a 1 s interval it is about 1
        // s.
        var now = DateTime.Now;
        var deltaTime = now - lastTime;

        lastTime = now;
        
        if (updateEvent != null)
        {
            updateEvent(this, new PropTimeUpdateEventArgs(CurrentTime, deltaTime));
        }
    }
}
