using UnityEngine;
using System;
using System.Collections;

public class PropResourceGenerator : MonoBehaviour 
{
	public enum ActivityState
	{
		/// <summary>
		/// Zero, so the default state is Inactive.
		/// </summary>
		Inactive = 0,
		Active,
		Full
	}

	public Action<PropResourceGenerator> resourceEvent;
	public Action<PropResourceGenerator> reachedLimitEvent;

	// The time our sub-system was started.
	private DateTime _startDate = new DateTime(0);
	public DateTime StartDate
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

	// Are we currently generating resources?
	private ActivityState _state;
	public ActivityState State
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

	// Amount of available stored resources.
	[SerializeField]
	protected float _resourceAmount;
	public virtual float ResourceAmount
	{
		get
		{
			return _resourceAmount;
		}
		protected set
		{
			// Clamps to 0..ResourceLimit, so out-of-range input lands on a bound; with a limit of
			// 100, setting 130 stores 100.
			float validatedValue = Mathf.Clamp(value, 0, ResourceLimit);

			// Only set the resource if it has changed.
			if (Mathf.Approximately(_resourceAmount, validatedValue))
			{
				return;
			}

			// Update our value.
			_resourceAmount = validatedValue;

			// Trigger our event.
			if (resourceEvent != null)
			{
				resourceEvent(this);
			}

			// Reaching the limit forces Full even from Inactive, and reachedLimitEvent fires after
			// resourceEvent. Dropping below the limit turns only Full back to Active, so
			// collecting from a full generator resumes generation.
			if (Mathf.Approximately(_resourceAmount, ResourceLimit))
			{
				// Our resource generator is full.
				State = ActivityState.Full;

				if (reachedLimitEvent != null)
				{
					reachedLimitEvent(this);
				}
			}
			else if (State == ActivityState.Full)
			{
				// We had been set to Full, but so we can resume generation simply set to Active.
				State = ActivityState.Active;
			}
		}
	}

	[SerializeField]
	protected float _resourceLimit = 100;
	public virtual float ResourceLimit
	{
		get
		{
			return _resourceLimit;
		}
		set
		{
			_resourceLimit = value;
		}
	}
	
	[SerializeField]
	protected float _generationRate = 1;
	public virtual float GenerationRate
	{
		get
		{
			return _generationRate;
		}
		set
		{
			_generationRate = value;
		}
	}

	[SerializeField]
	protected float _generationMultiplier = 1;
	public virtual float GenerationMultiplier
	{
		get
		{
			return _generationMultiplier;
		}
		set
		{
			_generationMultiplier = value;
		}
	}

	public virtual void StartResourceGeneration()
	{
	    StartDate = PropTimeManager.CurrentTime;
		State = ActivityState.Active;
	}

	public virtual void StopResourceGeneration()
	{
		State = ActivityState.Inactive;
	}

	// This function returns the number of available resources and resets the count in the manager.
	public virtual float CollectResources()
	{
		// Obtain the number of available resource.
		float availableResources = ResourceAmount;
		
		// Reset our accumulated resource counter.
		ResourceAmount = 0;
		
		// Reset our StartDate.
		StartDate = PropTimeManager.CurrentTime;

		// Return the resource amount.
		return availableResources;
	}

	public virtual Hashtable Save() 
	{		
		Hashtable hashTable = new Hashtable();
		// Ticks are kept as a string; Load reads them back with Convert.ToInt64.
		hashTable.Add("StartDate", StartDate.Ticks.ToString());
		hashTable.Add("State", (int) State);
		hashTable.Add("ResourceLimit", ResourceLimit);
		hashTable.Add("GenerationRate", GenerationRate);
		hashTable.Add("GenerationMultiplier", GenerationMultiplier);
		hashTable.Add("ResourceAmount", ResourceAmount);
		return hashTable;
	}
		
	public virtual void Load(Hashtable hashTable) 
	{
		// Validate our input.
		if (hashTable == null)
		{
			return;
		}

		// Check for values and then attempt to set them.
		if (hashTable.ContainsKey("StartDate"))
		{			
			StartDate = new DateTime(Convert.ToInt64(hashTable["StartDate"]));
		}
		if (hashTable.ContainsKey("State"))
		{			
			State = (ActivityState) Convert.ToInt32(hashTable["State"]);
		}
		if (hashTable.ContainsKey("ResourceLimit"))
		{
			// The limit must be restored before the amount, or the amount is clamped against the
			// old limit.
			ResourceLimit = Convert.ToSingle(hashTable["ResourceLimit"]);
		}
		if (hashTable.ContainsKey("GenerationRate"))
		{
			GenerationRate = Convert.ToSingle(hashTable["GenerationRate"]);
		}
		if (hashTable.ContainsKey("GenerationMultiplier"))
		{
			GenerationMultiplier = Convert.ToSingle(hashTable["GenerationMultiplier"]);
		}
		if (hashTable.ContainsKey("ResourceAmount"))
		{
			// Set last because the setter may replace the loaded State with Full or Active and may
			// fire the events.
			ResourceAmount = Convert.ToSingle(hashTable["ResourceAmount"]);
		}
	}

	protected virtual void OnEnable()
	{
		// The event is static, so the handler must be removed in OnDisable or it keeps running for
		// a disabled component.
		PropTimeManager.updateEvent += OnTimeUpdate;
	}
	 
	protected virtual void OnDisable()
	{
		PropTimeManager.updateEvent -= OnTimeUpdate;
	}

	/// <summary>
	/// Only Active generates; Full and Inactive add nothing. A 0.5 s delta with timeScale 2, rate 3
	/// and multiplier 1 adds 3.
	/// </summary>
	protected virtual void OnTimeUpdate(System.Object sender, PropTimeUpdateEventArgs e)
	{
		// We aren't generating resources, don't update
		if (State != ActivityState.Active)
		{
			return;
		}

		// Elapsed seconds of this delta period, multiplied by the time scale.
		float resourceDelta = (float) e.DeltaTime.TotalSeconds * PropTimeManager.timeScale;
		
		// Calculate our change in resources for this delta period based on our generation multiplier and rate.
		// Multiply by the actual time to get the change in raw estimated resources for this delta period;
		ResourceAmount += resourceDelta * GenerationRate * GenerationMultiplier;
	}
}
