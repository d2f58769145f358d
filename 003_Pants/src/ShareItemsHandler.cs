using UnityEngine;

/// <summary>
/// Share button. contentMethod is queried only when the bounce animation completes.
/// </summary>
public class ShareItemsHandler : ButtonEvent 
{
	public System.Func<string[]> contentMethod;
	/// <summary>
	/// Values are sequential, not bit flags, so they cannot be combined.
	/// </summary>
	public enum ActivityType
	{
		// This string is used for sharing the image on Facebook.
		UIActivityTypePostToFacebook = 0,

		// This string is used for sharing the image on Twitter.
		UIActivityTypePostToTwitter = 1,

		// This string is used for sharing the image on Sina Weibo.
		UIActivityTypePostToWeibo = 2,

		// This string is used for sharing the image with Message.
		UIActivityTypeMessage = 3,

		// This string is used for sharing the image Via mail.
		UIActivityTypeMail = 4,

		// This string is used for the printing the image.
		UIActivityTypePrint = 5,

		// This string is used to copy the image to the clipboard.
		UIActivityTypeCopyToPasteboard = 6,

		// This string is used to assign the image to an existing contact.
		UIActivityTypeAssignToContact = 7,

		// This string is used to saving the image the device's Camera Roll.
		UIActivityTypeSaveToCameraRoll = 8,

		// This string is used for saving the image for later viewing in the Reading List.
		UIActivityTypeAddToReadingList = 9,

		// This string is used for sharing the image on Flickr.
		UIActivityTypePostToFlickr = 10,

		// This string is used for sharing the image on Vimeo.
		UIActivityTypePostToVimeo = 11,

		// This string is user for sharing the image on Tencent Weibo.
		UIActivityTypePostToTencentWeibo = 12,

		// This string is used for sending the text using AirDrop.
		UIActivityTypeAirDrop = 13,
	}

	/// <summary>
	/// Holds exactly one activity type, not a set of them.
	/// </summary>
	public ActivityType exludedSharingTypes;


	
	public string[] defaultInfo;


	protected override void Animate(PropAnimator anim)
	{
		// With no contentMethod, defaultInfo keeps whatever was assigned to it.
		if(contentMethod != null) defaultInfo = contentMethod();
		// The content is subject, text and sheet title.
		SharingAndroid.ShareText(defaultInfo[0], defaultInfo[1], defaultInfo[2]);

		base.Animate(anim);
	}
}
