using UnityEngine;

public class SocialController : MonoBehaviour
{
	/// <summary>
	/// Not assigned or used in the shown code; the key fields below hold template text only.
	/// </summary>
	private PropTwitter _twitter;
	
	private string _propulsionCoreTwitterConsumerKeyIOS = "YOUR_TWITTER_CONSUMER_KEY";
	private string _propulsionCoreTwitterConsumerSecretIOS = "YOUR_TWITTER_CONSUMER_SECRET";
	
	
	
	// Use this for initialization
	private void Start()
	{
	}
	
	// Update is called once per frame
	private void Update()
	{
		
	}
}
