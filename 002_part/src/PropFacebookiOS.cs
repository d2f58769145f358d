/*
 * Facebook backend that stores the share data passed to Post and checks network reachability
 * before each action. It turns binding callbacks into the base class's success, failure and
 * unreachable events. _currFBAction records which user action is in progress so that later
 * callbacks can branch on it. Post and Like raise InternetUnreachable at once when
 * Application.internetReachability reports NotReachable.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class PropFacebookiOS : PropFacebookImplementor
{
	private string _link;					// link to shop
	private string _linkName;				// name of the shop
	private string _imageLink;				// image associated with the link or post
    private string _caption;				// caption associated with post
	
    /// <summary>
    /// Set to POST by Post; until assigned, the field holds POST anyway, because an enum field
    /// defaults to its first member.
    /// </summary>
    protected FBACTIONS _currFBAction;		// which method user is currently exectuing, e.g. post, like, ..etc.
	
    protected enum FBACTIONS
    {
    	POST,
    	LIKE,
    	
    }
	
	public PropFacebookiOS()
	{
		EnableListeners();
	}

	public override void Init()
	{
		// The fields start as null, and null differs from string.Empty, so the first Init always
		// takes this branch and leaves all four fields empty; later calls reset them only if
		// something has been stored since.
		if(_link != string.Empty || _linkName != string.Empty || _imageLink != string.Empty || _caption != string.Empty)
		{
			_link = string.Empty;
			_linkName = string.Empty;
			_imageLink = string.Empty;
			_caption = string.Empty;
		}
	}
	
	public override void Post(string link, string linkName, string imageLink, string caption, string localImagePath)
	{
		// Only NotReachable counts as offline; both carrier and local-area reachability take this
		// branch.
		if(Application.internetReachability != NetworkReachability.NotReachable)
        {
        	_currFBAction = FBACTIONS.POST;

			// localImagePath is not kept; only the link, link name, image link and caption are
			// stored.
			_link = link;
			_linkName = linkName;
			_imageLink = imageLink;
        	_caption = caption;
        }
		else
		{	
			OnInternetUnreachable();
		}	
	}
	
	public override void Like()
	{
		// Like goes through OpenDormedexFacebookMobile rather than the permission-checking path in
		// Like_Broken.
		OpenDormedexFacebookMobile();
	}
	
	private void Like_Broken()
	{
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			_currFBAction = FBACTIONS.LIKE;
			
			bool isSessionValid = false;
			if(isSessionValid) 
			{
				List<object> permissions = new List<object>();
				bool hasPublishPermission = false;
				
				foreach(object o in permissions)
				{
					if(o.ToString().Equals("publish_actions"))
						hasPublishPermission = true;
				}
				
				if(!hasPublishPermission)
				{
					LoginWithReadPermissions();	
				}
				else
				{
					CreateLikeBoxHTML();
				}
			}
			else
			{
				Debug.Log("PropFacebookiOS: Logging with Request permissions");
				LoginWithReadPermissions();
			}
		}
		else
		{
			OnInternetUnreachable();
		}
	}
	
	/// <summary>
	/// Converts each entry with ToString; with no entries the result is an empty list, never null.
	/// </summary>
	public override List<string> GetSessionPermissions()
	{
		List<object> permissions = new List<object>();
		List<string> strPermissions = new List<string>();
		
		foreach(object o in permissions)
		{
			strPermissions.Add(o.ToString());
		}
		
		return strPermissions;
	}
	#region Event Subscriptions
	private void EnableListeners()
    {
    }

    private void DisableListeners()
    {
    }
	#endregion
	
	// Call to logging in with read permissions
	private void LoginWithReadPermissions()
	{
		bool isSessionValid = false;
		
		if(isSessionValid)
		{
			FacebookLogin();
		}
		else
		{
			switch(_currFBAction)
			{
				case FBACTIONS.POST: 
					break;
					
				case FBACTIONS.LIKE:
					break;
			}
		}
	}
	
	protected virtual void OpenDormedexFacebookMobile()
	{
		if(Application.internetReachability != NetworkReachability.NotReachable)
        {
		}
		else
		{
			// Raises InternetUnreachable synchronously when offline.
			OnInternetUnreachable();
		}
	}
	
	#region Private Methods specific to Facebook binding
	private void CreateLikeBoxHTML()
	{
	}
	
	private void CreateOpenGraphLike()
	{
   	}
	
	protected void FacebookLogin()
	{		
	}
	
	protected void FacebookLoginFailed(P31Error error)
	{
	}

	protected void ReauthorizationSuccess()
	{
		switch(_currFBAction)
		{
			case FBACTIONS.POST:
				break;
				
			case FBACTIONS.LIKE:
				break;
		}
	}
	
	protected void ReauthorizationFailed(P31Error error)
	{
	}
	
	/// <summary>
	/// A null i_Error means no error and nothing is logged; i_Result is not read.
	/// </summary>
	protected void PostCompletionHandler(string i_Error, object i_Result)
	{
	
	    if ( i_Error != null )
	    {
	        Debug.LogError("PropFacebookiOS: " + i_Error);
	
	    }
	}

	private void LikeCompletionHandler(string error, object result)
	{
	}
	
	protected void FacebookPost(string msg)
	{
		// Success is raised only when the message contains the post_id marker; any other message
		// raises neither success nor failure.
		if(msg.Contains("success?post_id="))
		{
	    	OnPostSucceeded();
		}
	}
	
	protected void FacebookPostFailed(P31Error error)
	{
		// Raised for any error; the P31Error itself is not inspected or passed on.
		OnPostFailed();
	}

	protected void FacebookComposerCompletedEvent(bool completionStatus)
	{
		// A false status raises nothing, so subscribers hear only about completed posts here.
		if(completionStatus)
		{
			OnPostSucceeded();
		}
	}
	
	protected void FacebookGraphRequestCompletedEvent(object obj)
	{
	    Debug.Log("PropFacebookiOS: graphRequestCompletedEvent");
		// Passes the whole result object to Utils.logObject.
		Utils.logObject(obj);
	}
	
	protected void FacebookCustomRequestFailedEvent(P31Error error)
	{
	    Debug.Log("PropFacebookiOS: facebookCustomRequestFailed failed: " + error);
	}
	#endregion Facebook Binding
	
	#region Raising concrete implementor events
	/// <summary>
	/// These overrides only defer to the base, which raises the events PropFacebook subscribed to.
	/// </summary>
	protected override void OnPostSucceeded()
	{
		base.OnPostSucceeded();
	}

	protected override void OnPostFailed()
	{
		base.OnPostFailed();
	}
	
	protected override void OnInternetUnreachable()
	{
		base.OnInternetUnreachable();
	}
	#endregion
}
