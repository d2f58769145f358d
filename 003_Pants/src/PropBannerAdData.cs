/*
 * Holds one banner size with parallel IDs and Positions arrays, both indexed by the vendor's place
 * in the registered banner vendor list.
 */
using UnityEngine;

public class PropBannerAdData {
	
	private PropBannerAdSize _size;
	private string[] _ids;
	private PropBannerAdPosition[] _positions;

	public PropBannerAdData(PropBannerAdSize adSize,
	                     string[] adIDs,
	                     PropBannerAdPosition[] adPositions) {
		_size = adSize;
		_ids = adIDs;
		_positions = adPositions;
	}
	
	/// <summary>
	/// The database picks its slot by Size when the data is added, so changing it later does not
	/// move the data.
	/// </summary>
	public PropBannerAdSize Size    {
		get { return _size; }
		set { _size = value; }
	}
	public string[] IDs             { get { return _ids; } }
	public PropBannerAdPosition[] Positions { get { return _positions; } }
}
