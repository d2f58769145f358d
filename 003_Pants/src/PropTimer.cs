/*
 * A countdown driven by PropTimeManager ticks. On each tick an Active timer compares game time
 * with StartDate plus Duration divided by timeScale. It then either finishes and fires
 * timerCompletedEvent, or refreshes elapsed, remaining and progress and fires timeUpdateEvent.
 * StartTimer and StopTimer reset the fields from the current game time, while pause and resume
 * only switch State. Save and Load round-trip the fields through a Hashtable, and Duration should
 * be set before StartTimer because Reset copies it.
 */
using UnityEngine;
using System;
using System.Collections;

public class PropTimer : MonoBehaviour
{
    public Action<PropTimer> timeUpdateEvent;
    public Action<PropTimer> timerCompletedEvent;

    private DateTime _startDate;
    
    [SerializeField] private ActivityState _state = ActivityState.Inactive;
    private TimeSpan _duration;
    private TimeSpan _timePassed;
    private TimeSpan _timeRemaining;
    [SerializeField] private float _progress;
    
    public enum ActivityState 
    {
        Inactive,
        Active,
        Paused,
        Complete,
    }
    
    public virtual DateTime StartDate
    {
        get
        {
            return _startDate;
        }
        protected set
        {
            _startDate = value;
        }
    }    

    public virtual ActivityState State 
    {
        get
        {
            return _state;
        }
        protected set
        {
            _state = value;
        }
    }

    public virtual TimeSpan Duration
    {
        get
        {
            return _duration;
        }
        set
        {
            _duration = value;
        }
    }
    
    public virtual TimeSpan TimePassed
    {
        get
        {
            return _timePassed;
        }
        protected set
        {
            _timePassed = value;
        }
    }
    
    public virtual TimeSpan TimeRemaining
    {
        get
        {
            return _timeRemaining;
        }
        protected set
        {
            _timeRemaining = value;
        }
    }
    
    public virtual float Progress
    {
        get
        {
            return _progress;
        }
        protected set
        {
            _progress = value;
        }
    }
    
    /// <summary>
    /// These read TimeSpan components, not totals: 1 d 2 h 3 m 4 s gives 1, 2, 3, 4, and hours stay
    /// within 0–23.
    /// </summary>
    public int DaysRemaining
    {
        get
        {
            return Mathf.RoundToInt(TimeRemaining.Days);
        }
    }
    
    public int HoursRemaining
    {
        get
        {
            return Mathf.RoundToInt(TimeRemaining.Hours);
        }
    }
    
    public int MinutesRemaining
    {
        get
        {
            return Mathf.RoundToInt(TimeRemaining.Minutes);
        }
    }
    
    public int SecondsRemaining
    {
        get
        {
            return Mathf.RoundToInt(TimeRemaining.Seconds);
        }
    }

    /// <summary>
    /// Ticks only reach enabled timers; without the removal in OnDisable, the static event would
    /// keep a reference to this timer.
    /// </summary>
    protected virtual void OnEnable()
    {
        PropTimeManager.updateEvent += OnTimeUpdate;
    }
    
    protected virtual void OnDisable()
    {
        PropTimeManager.updateEvent -= OnTimeUpdate;
    }

    /// <summary>
    /// Ticks are stored as strings, State as an int and Progress as a float, matching the
    /// conversions in Load.
    /// </summary>
    public Hashtable Save()
    {
        var data = new Hashtable();

        data.Add("State", (int)State);
        data.Add("StartDate", StartDate.Ticks.ToString());
        data.Add("Duration", Duration.Ticks.ToString());
        data.Add("TimePassed", TimePassed.Ticks.ToString());
        data.Add("TimeRemaining", TimeRemaining.Ticks.ToString());
        data.Add("Progress", Progress);
        
        return data;
    }
    
    /// <summary>
    /// Null input is ignored and missing keys keep current values. Nothing is recomputed, so a
    /// loaded Active timer measures from its saved StartDate on the next tick.
    /// </summary>
    public void Load(Hashtable hashTable)
    {
        if (hashTable == null)
        {
            return;
        }

        if (hashTable.ContainsKey("State"))
        {
            State = (ActivityState)Convert.ToInt32(hashTable["State"]);
        }

        if (hashTable.ContainsKey("StartDate"))
        {
            StartDate = new DateTime(Convert.ToInt64(hashTable["StartDate"]));
        }

        if (hashTable.ContainsKey("Duration"))
        {
            Duration = new TimeSpan(Convert.ToInt64(hashTable["Duration"]));
        }

        if (hashTable.ContainsKey("TimePassed"))
        {
            TimePassed = new TimeSpan(Convert.ToInt64(hashTable["TimePassed"]));
        }
        
        if (hashTable.ContainsKey("TimeRemaining"))
        {
            TimeRemaining = new TimeSpan(Convert.ToInt64(hashTable["TimeRemaining"]));
        }
        
        if (hashTable.ContainsKey("Progress"))
        {
            Progress = Convert.ToSingle(hashTable["Progress"]);
        }
    }
    
    public void StartTimer()
    {
        Reset();
        State = ActivityState.Active;
    }
    
    public void StopTimer()
    {
        Reset();
        State = ActivityState.Inactive;
    }
    
    /// <summary>
    /// Pausing leaves StartDate alone, so after ResumeTimer the paused span counts as elapsed.
    /// </summary>
    public void PauseTimer()
    {
        if (State == ActivityState.Active)
        {
            State = ActivityState.Paused;
        }
    }
    
    public void ResumeTimer()
    {
        if (State == ActivityState.Paused)
        {
            State = ActivityState.Active;
        }
    }

    /// <summary>
    /// Restarts from the current game time. TimeRemaining copies Duration now, and a later Duration
    /// change shows up only at the next tick.
    /// </summary>
    public void Reset()
    {
        StartDate = PropTimeManager.CurrentTime;
        Progress = 0f;
        TimePassed = new TimeSpan(0L);
        TimeRemaining = new TimeSpan(Duration.Ticks);
    }

    private void OnTimeUpdate(object sender, PropTimeUpdateEventArgs e)
    {
        // Inactive, Paused and Complete timers ignore ticks, so completion fires its event once.
        if (State != ActivityState.Active)
        {
            return;
        }

        // A timeScale above 1 shortens the real wait: 60 s with scale 2 completes after 30 s.
        long durationInTicks = Duration.Ticks / PropTimeManager.timeScale;
        if (durationInTicks < 0L)
        {
            durationInTicks = 0L;
        }

        // On completion TimePassed is set to the unscaled Duration (60 s in that example), not the
        // real wait.
        if (e.CurrentTime.Ticks >= StartDate.Ticks + durationInTicks)
        {
            State = ActivityState.Complete;
            TimePassed = new TimeSpan(Duration.Ticks);
            TimeRemaining = new TimeSpan(0L);
            Progress = 1f;
            
            if (timerCompletedEvent != null)
            {
                timerCompletedEvent(this);
            }
        }
        else
        {
            // Example with the 30 s scaled span: 10 s in gives TimePassed 10 s, TimeRemaining 20 s
            // and Progress 0.33, and Clamp01 caps Progress at 1.
            var calculatedTimePassed = PropTimeManager.CurrentTime - StartDate;
            TimePassed = calculatedTimePassed;
            TimeRemaining = new TimeSpan(durationInTicks - TimePassed.Ticks);
            Progress = Mathf.Clamp01((float)TimePassed.Ticks / durationInTicks);

            if (timeUpdateEvent != null)
            {
                timeUpdateEvent(this);
            }
        }
    }
}
