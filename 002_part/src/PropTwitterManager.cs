/*
 * Unity component that builds the static PropTwitter, keeps itself across scene loads and
 * initializes Twitter with consumer credentials entered in the inspector. Awake builds the facade
 * and tries Init. OnEnable and OnDisable attach and detach this component's handlers as a pair,
 * and OnApplicationPause retries Init whenever the app resumes. Init is guarded by IsInitialized,
 * so repeated calls do nothing once setup has succeeded.
 */
using UnityEngine;

public class PropTwitterManager : MonoBehaviour
{
	#region Singleton Members
    public static PropTwitter Twitter
    {	
		get
		{
			return _twitter;
		}
	}
	#endregion
	#region Members
	/// <summary>
	/// Static, so every PropTwitterManager and every caller of Twitter share one facade.
	/// </summary>
	static PropTwitter _twitter;
	public string TwitterConsumerKey;
	public string TwitterConsumerSecret;
	#endregion
	#region MonoBehaviour Implementation
	private void Awake()
	{
    	DontDestroyOnLoad(this);
        PropTwitterImplementor implementor = null;
		
		if(implementor != null)
			_twitter = new PropTwitter(implementor);
		
    	// Runs even when no facade was built; Init then stops at its null check.
    	Init();
		
	}
	
	/// <summary>
	/// Unity calls OnEnable after Awake on an active object, so _twitter is already set when the
	/// listeners attach.
	/// </summary>
	private void OnEnable()
	{
		if(_twitter != null)
			EnableListeners();
	}
	
	private void OnDisable()
	{
		if(_twitter != null)
			DisableListeners();
	}
	
	private void OnApplicationPause(bool theState)
	{
		// theState is false when the app resumes from a pause, which is when Init is retried.
		if(!theState && _twitter != null)
		{
			Init();
		}
	}
	#endregion
	#region Event Subscribers
	private void EnableListeners()
	{
		// InternetNotAvailableInit is not subscribed here, only the three post-related events.
		_twitter.PropTwitterInternetNotAvailablePost += InternetNotAvailablePost;
		_twitter.PropTwitterPostSucceeded += PostSucceeded;
		_twitter.PropTwitterPostFailed += PostFailed;
	}

	private void DisableListeners()
	{
		_twitter.PropTwitterInternetNotAvailablePost -= InternetNotAvailablePost;
		_twitter.PropTwitterPostSucceeded -= PostSucceeded;
		_twitter.PropTwitterPostFailed -= PostFailed;
	}
	
	private void InternetNotAvailablePost(object sender, System.EventArgs e)
	{
		
	}
	
	private void PostSucceeded(object sender, System.EventArgs e)
	{
		
	}
	
	private void PostFailed(object sender, PropTwitterPostFailedEventArgs e)
	{
	
	}
	#endregion
	#region Local methods
	private void Init()
    {   
    	if( _twitter != null && !_twitter.IsInitialized )
    	{ 
    		// Only empty strings are caught here; a null key or secret is not equal to
    		// string.Empty and reaches _twitter.Init.
    		if(TwitterConsumerKey == string.Empty || TwitterConsumerSecret == string.Empty)
			{
				Debug.LogError("ERROR: Cannot Initialize Twitter! You must provide the data " 
				               + "for the Consumer Key and Consumer Secret. Enter the data " 
				               + "through the PropTwitterManager inspector.");
				// Returning leaves IsInitialized false, so the next resume tries again.
				return;
			}
			
        	_twitter.Init(TwitterConsumerKey, TwitterConsumerSecret);
    	}	
    }
	#endregion
}
