/*
 * MonoBehaviour that owns the static PropFacebook reachable through Facebook and keeps itself
 * alive across scene loads. In Awake it wraps an implementor, attaches logging handlers to the
 * facade's events and only then calls Init, so any event raised from Init already has subscribers.
 */
using UnityEngine;

public class PropFacebookManager : MonoBehaviour
{
	#region MonoBehaviour Singleton Members
	/// <summary>
	/// Static, so the last Awake to build a facade decides what Facebook returns for the whole app.
	/// </summary>
	static PropFacebook _propFacebook = null;
	
	public static PropFacebook Facebook
	{
		get 
		{
			return _propFacebook;
		}
	}
	#endregion

	#region Monobehaviour Implementation
	private void Awake()
	{
    	DontDestroyOnLoad(this);
        PropFacebookImplementor implementor = null;
		
		if(implementor != null)
		{
			_propFacebook = new PropFacebook(implementor);
			_propFacebook.PostingSuccess += PostingSuccess;
			_propFacebook.PostingFailure += PostingFailure;
			_propFacebook.InternetUnavailable += InternetNotAvailable;
        	_propFacebook.Init();
		}
	}
	#endregion
	
	#region Event Subscriber events
	static void PostingSuccess(object sender, System.EventArgs e)
	{
    	Debug.Log("PropFacebookManager: SUCCEEDED posting to Facebook");
	}
	
	static void PostingFailure(object sender, System.EventArgs e)
	{
		Debug.Log("PropFacebookManager: FAILED posting to Facebook");
	}

	static void InternetNotAvailable(object sender, System.EventArgs e)
	{
	}
	#endregion
}
