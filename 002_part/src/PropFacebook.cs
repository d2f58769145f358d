/*
 * Wraps a platform-specific PropFacebookImplementor behind one facade that gates posting, liking
 * and permission queries on a one-time initialization. The constructor subscribes to the
 * implementor's three events. Each private handler re-raises them as PostingSuccess,
 * PostingFailure or InternetUnavailable, with the facade as sender and the original EventArgs
 * passed through. Init must be called before Post, Like or GetSessionPermissions do anything
 * beyond logging a warning.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class PropFacebook
{
	/// <summary>
	/// Static, so the flag is shared by every PropFacebook: after one instance runs Init, IsInit is
	/// true for all of them, and Init on another instance never reaches that instance's own
	/// implementor.
	/// </summary>
	private static bool _isInit = false;
	private PropFacebookImplementor _implementation;
	
	# region C# Events
	public event EventHandler PostingSuccess;
	public event EventHandler PostingFailure;
	public event EventHandler InternetUnavailable;
	# endregion
	
	#region Properties
	public bool IsInit
	{
		get
		{
			return _isInit;
		}
	}
	#endregion

	public PropFacebook(PropFacebookImplementor implementor)
	{
		// The implementor must be non-null, since the subscriptions below dereference it.
		_implementation = implementor;

		// Subscribe to concrete implementor's event
		_implementation.PostSucceeded += PostSucceeded;
		_implementation.PostFailed += PostFailed;
		_implementation.InternetUnreachable += InternetUnreachable;	
	}
	
	public virtual void Init()
    {    
    	if(!_isInit)
    	{
        	_implementation.Init();
        	_isInit = true;
    	}
    }

    public virtual void Post(string link, string linkName, string imageLink, string caption, string localImagePath)
    {
		if(_isInit)
			_implementation.Post(link, linkName, imageLink, caption, localImagePath);
		else
        	Debug.LogWarning("WARNING: Trying to Post w/o init");
    }
    
    public virtual void Like()
    {
    	if(_isInit)
    		_implementation.Like();
    	else
    		Debug.LogWarning("WARNING: Trying to Like w/o init");
    }
	
	/// <summary>
	/// Before Init this returns null rather than an empty list, so callers must check the result.
	/// </summary>
	public virtual List<string> GetSessionPermissions()
	{
		if(_isInit)
			return _implementation.GetSessionPermissions();
		else
    	{
			Debug.LogWarning("WARNING: Trying to GetUserPermissions w/o init");
    		return null;
    	}
	}
	
	#region Event Subscriber Events
	private void PostSucceeded(object sender, System.EventArgs e)
    {
        Debug.Log("PropFacebook: PostSUCEEDED");
		// Re-raised with this as sender, so subscribers see the facade rather than the
		// implementor.
		OnPostingSuccess(this, e);
    }
	
	private void PostFailed(object sender, System.EventArgs e)
    {
        Debug.Log("PropFacebook: PostFAILED");
		OnPostingFailure(this, e);
    }
	
	private void InternetUnreachable(object sender, System.EventArgs e)
	{
		OnInternetUnavailable(this, e);
	}
	#endregion

	// Methods meant to be overridden in subclasses
	#region Virtual Subscriber Events
    protected virtual void OnPostingSuccess(object sender, System.EventArgs e)
    {
    	// Raising does nothing when no handler is attached.
    	if(PostingSuccess != null)
    		PostingSuccess(sender, e);
    }
	 	
    protected virtual void OnPostingFailure(object sender, System.EventArgs e)
    {
    	if(PostingFailure != null)
    		PostingFailure(sender, e);
    }

    protected virtual void OnInternetUnavailable(object sender, System.EventArgs e)
	{
		if(InternetUnavailable != null)
			InternetUnavailable(sender, e);
	}
    #endregion
}
