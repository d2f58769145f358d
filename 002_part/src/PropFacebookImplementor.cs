/*
 * Abstract base that every Facebook backend derives from. PropFacebook calls its four abstract
 * operations and listens to its three events, which subclasses raise through the protected On
 * methods with this as sender and empty EventArgs.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class PropFacebookImplementor
{
	public event System.EventHandler PostSucceeded;
	public event System.EventHandler PostFailed;
	public event System.EventHandler InternetUnreachable;

	public abstract void Init();
	public abstract void Post(string link, string linkName, string imageLink, string caption, string localImagePath);
	public abstract void Like();
	public abstract List<string> GetSessionPermissions();
	
	protected virtual void OnPostSucceeded()
	{
        // Copying the delegate to a local first means the null check and the call see the same
        // handler list, even if a subscriber detaches in between.
        System.EventHandler handler = PostSucceeded;
        if (handler != null)
        {
            handler(this, System.EventArgs.Empty);
        }	
	}
	
	protected virtual void OnPostFailed()
	{
        System.EventHandler handler = PostFailed;
        if (handler != null)
        {
            handler(this, System.EventArgs.Empty);
        }	
	}

	protected virtual void OnInternetUnreachable()
	{
		System.EventHandler handler = InternetUnreachable;
		if(handler != null)
		{
			handler(this, System.EventArgs.Empty);
		}
	}
}
