/*
 * Defines the contract every Twitter backend fulfils: initialization with consumer credentials,
 * two posting paths and two state flags, plus four events that PropTwitter relays. Subclasses
 * report outcomes through the protected On methods, which invoke the matching event with this as
 * sender. TwitterPostFailedEventArgs carries the failure text from the backend to the facade.
 */
using UnityEngine;
using System;

public class TwitterPostFailedEventArgs : EventArgs
{
	private string _errorMessage;
	
	public TwitterPostFailedEventArgs(string s)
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

public abstract class PropTwitterImplementor
{
	public event EventHandler InternetNotAvailablePost;
	public event EventHandler InternetNotAvailableInit;
	public event EventHandler TwitterPostSucceeded;
	public event EventHandler<TwitterPostFailedEventArgs> TwitterPostFailed;
	
	public abstract bool IsInitialized
	{
		get;
	}

	public abstract bool IsLoggedIn
	{
		get;
	}
	
	/// <summary>
	/// PropTwitterManager calls Init only while IsInitialized is false, so that flag decides
	/// whether later resumes repeat initialization.
	/// </summary>
	public abstract void Init(string consumerKey, string consumerSecret);
	public abstract void PostStatusUpdate(string status, string localPathToImage, string link);
	public abstract void LoginAndPostViaOAuth(string status);
	
	#region Raising Events
	protected virtual void OnInternetNotAvailablePost(EventArgs e)
	{
		// Each raiser does nothing when the event has no subscribers.
		if(InternetNotAvailablePost != null)
			InternetNotAvailablePost(this, e);
	}

	protected virtual void OnInternetNotAvailableInit(EventArgs e)
	{
		if(InternetNotAvailableInit != null)
			InternetNotAvailableInit(this, e);
	}

	protected virtual void OnTwitterPostSucceeded(EventArgs e)
	{
		if(TwitterPostSucceeded != null)
			TwitterPostSucceeded(this, e);
	}

	protected virtual void OnTwitterPostFailed(TwitterPostFailedEventArgs e)
	{
		if(TwitterPostFailed != null)
			TwitterPostFailed(this, e);
	}
	#endregion
}
