using UnityEngine;

/// <summary>
/// Holds at most one PropBannerAdData per banner size, plus one BannerCreated flag shared by all
/// sizes.
/// </summary>
public class PropBannerAdDatabase {
	private bool _bannerCreated = false;
	
	private PropBannerAdData _size160x600;
	private PropBannerAdData _size300x250;
	private PropBannerAdData _size320x50;
	private PropBannerAdData _size728x90;
	
	
	
	/**
	 * + CONSTRUCTOR()
	 **/
	public PropBannerAdDatabase() {
	}
	
	
	/**
	 * - BannerCreated PROPERTY
	 * 
	 * Indicates whether a banner for the current settings has been created.
	 **/
	public bool BannerCreated {
		// A single flag covers every size, so callers clear it whenever the size or position
		// changes.
		get { return _bannerCreated; }
		set { _bannerCreated = value; }
	}
	public PropBannerAdData Size160x600  { get { return _size160x600; } }
	public PropBannerAdData Size300x250  { get { return _size300x250; } }
	public PropBannerAdData Size320x50   { get { return _size320x50; } }
	public PropBannerAdData Size728x90   { get { return _size728x90; } }
	
	#region - public methods -
	
	/**
	 * > AddBannerAdDataToDatabase(data)
	 * 
	 * Stores the ad data in the slot that matches its size.
	 * 
	 * Parameters:
	 * 		data // the ad data to store...
	 * 	returns none
	 **/
	public void AddBannerAdDataToDatabase(PropBannerAdData data) {
		// A second entry for the same size replaces the first. Sizes not listed are ignored.
		switch (data.Size) {
		case PropBannerAdSize.Size160x600:
			_size160x600 = data;
			break;
		case PropBannerAdSize.Size300x250:
			_size300x250 = data;
			break;
		case PropBannerAdSize.Size320x50:
			_size320x50 = data;
			break;
		case PropBannerAdSize.Size728x90:
			_size728x90 = data;
			break;
		}
	}
	
	
	/**
	 * > DataExistsForSize(size)
	 * Returns a bool indicating whether or not the PropBannerAdSize passed as a parameter
	 * is being "handled" by the database. In other words, if the database has a valid PropBannerAdData
	 * object in the BannerAdSize vairable passed in (like width = 320, height = 50), then return true, 
	 * otherwise return false.
	 * 
	 * Parameters:
	 * 		size // a PropBannerAdSize the caller wants to know about.
	 * 	returns true or false dependant on internal condition
	 **/
	public bool DataExistsForSize(PropBannerAdSize size) {
		// A size counts as present only if its slot is non-null. Unknown sizes return false.
		bool value = false;
		
		switch (size) {
		case PropBannerAdSize.Size160x600:
			if (_size160x600 != null) {
				value = true;
			}
			break;
		case PropBannerAdSize.Size300x250:
			if (_size300x250 != null) {
				value = true;
			}
			break;
		case PropBannerAdSize.Size320x50:
			if (_size320x50 != null) {
				value = true;
			}
			break;
		case PropBannerAdSize.Size728x90:
			if (_size728x90 != null) {
				value = true;
			}
			break;
		}
		
		return value;
	}
	
	#endregion // ---PUBLIC METHODS----------
}
