/*
 * Facade over a PropTwitterImplementor that forwards Init, status posting and OAuth login to it
 * and exposes its initialization and login state. Its constructor subscribes to the implementor's
 * four events. Each handler re-raises the matching Prop-prefixed event with this as sender and a
 * fresh EventArgs. A post failure is translated into PropTwitterPostFailedEventArgs carrying the
 * same error message, so facade subscribers do not need the implementor's argument type.
 */
using UnityEngine;
using System;

public class PropTwitter
{
	public event EventHandler PropTwitterInternetNotAvailablePost;
	public event EventHandler PropTwitterInternetNotAvailableInit;
	public event EventHandler PropTwitterPostSucceeded;
	public event EventHandler<PropTwitterPostFailedEventArgs> PropTwitterPostFailed;
	
	private PropTwitterImplementor _twitter;
	
	public PropTwitter(PropTwitterImplementor implementation)
	{
		// A null implementation makes the subscriptions in EnableListeners throw
		// NullReferenceException.
		_twitter = implementation;
		EnableListeners();
	}
	
	/// <summary>
	/// Returns the wrapped implementor itself, so calls made through it skip the facade.
	/// </summary>
	public PropTwitterImplementor Twitter
	{
		get
		{
			return _twitter;
		}
	}
	
	public bool IsInitialized
	{
		get
		{
			// Both state properties read straight through to the implementor on each call; nothing
			// is cached here.
			return _twitter.IsInitialized;
		}
	}

	public bool IsLoggedIn
	{
		get
		{
			return _twitter.IsLoggedIn;
		}
	}
	
	#region Raising Event Virtual Methods
	protected virtual void OnPropTwitterInternetNotAvailablePost(EventArgs e)
	{
		if(PropTwitterInternetNotAvailablePost != null)
			PropTwitterInternetNotAvailablePost(this, e);
	}

	protected virtual void OnPropTwitterInternetNotAvailableInit(EventArgs e)
	{
		if(PropTwitterInternetNotAvailableInit != null)
			PropTwitterInternetNotAvailableInit(this, e);
	}

	protected virtual void OnPropTwitterPostSucceeded(EventArgs e)
	{
		if(PropTwitterPostSucceeded != null)
			PropTwitterPostSucceeded(this, e);
	}

	protected virtual void OnPropTwitterPostFailed(PropTwitterPostFailedEventArgs e)
	{
		if(PropTwitterPostFailed != null)
			PropTwitterPostFailed(this, e);
	}
	#endregion
	#region Subscribers
	/// <summary>
	/// Every call adds another copy of each handler, so it should run once per matching
	/// DisableListeners; the constructor already makes the first call.
	/// </summary>
	protected void EnableListeners()
	{
		// Subscribe to concrete implementor's event
		_twitter.InternetNotAvailablePost += ConcreteImplementorInternetNotAvailablePost;
		_twitter.InternetNotAvailableInit += ConcreteImplementorInternetNotAvailableInit;
		_twitter.TwitterPostSucceeded += ConcreteImplementorPostSucceeded;
		_twitter.TwitterPostFailed += ConcreteImplementorPostFailed;
	}
	
	/// <summary>
	/// Removes exactly the four handlers that EnableListeners added; removing a handler that is not
	/// attached has no effect.
	/// </summary>
	protected void DisableListeners()
	{
		_twitter.InternetNotAvailablePost -= ConcreteImplementorInternetNotAvailablePost;
		_twitter.InternetNotAvailableInit -= ConcreteImplementorInternetNotAvailableInit;
		_twitter.TwitterPostSucceeded -= ConcreteImplementorPostSucceeded;
		_twitter.TwitterPostFailed -= ConcreteImplementorPostFailed;
	}
	#endregion
	#region Concrete Implementor Events
	private void ConcreteImplementorInternetNotAvailablePost( object sender, System.EventArgs e )
	{
		// A new EventArgs replaces the implementor's argument, so any data it carried is dropped.
		OnPropTwitterInternetNotAvailablePost(new EventArgs());
	}

	private void ConcreteImplementorInternetNotAvailableInit( object sender, System.EventArgs e )
	{
		OnPropTwitterInternetNotAvailableInit(new EventArgs());
	}

	private void ConcreteImplementorPostSucceeded(object sender, EventArgs e)
	{
		OnPropTwitterPostSucceeded(new EventArgs());		
	}
	
	private void ConcreteImplementorPostFailed(object sender, TwitterPostFailedEventArgs e)
	{
		// Copies only the error message into the facade's own argument type.
		OnPropTwitterPostFailed(new PropTwitterPostFailedEventArgs(e.ErrorMessage));
	}
	#endregion
	#region Conrete Implementor Interface
	public void Init(string consumerKey, string consumerSecret)
    {
    	_twitter.Init(consumerKey, consumerSecret);
    }
	
	public void PostStatusUpdate(string status, string localPathToImage, string link)
	{
		_twitter.PostStatusUpdate(status, localPathToImage, link);
	}
	
	public void LoginAndPostViaOAuth(string status)
	{
		_twitter.LoginAndPostViaOAuth(status);
	}
	#endregion
}

/// <summary>
/// Failure argument for facade subscribers; the message is fixed at construction and read-only.
/// </summary>
public class PropTwitterPostFailedEventArgs : EventArgs
{
	private string _errorMessage;
	
	public PropTwitterPostFailedEventArgs(string s)
	{
		_errorMessage = s;
	}
	
	public string ErrorMessage
	{
		get
		{
			return _errorMessage;
		}
	}
}
