/*
 * Keeps a pool of BumController objects built from a prefab. Awake fills the pool by creating and
 * releasing preAllocate items. Request reuses a pooled item, or creates one when the pool returns
 * null, and calls Init on it either way.
 */
using UnityEngine;

public class BumPoolManager : GenericPoolManager<BumController>
{
	#region Inspector Variables
	
	public GameObject prefabBum = null;
	public int preAllocate = 2;
	
	#endregion // Inspector Variables
	
	#region Protected Functions

	protected override void Awake()
	{
		for (int i = 0; i < preAllocate; i++)
		{
			Release(Create());
		}
	}
	
	#endregion // Protected Functions
	
	#region Public Functions
	
	public void Release(BumController item)
	{
		OnReleaseObject(item);
	}
	
	public BumController Request()
	{
		BumController item = OnRequestObject();
		
		if (item == null)
		{
			item = Create();
		}
		
		item.Init();
		
		return item;
	}

	#endregion // Public Functions
	
	#region Private Functions
	
	protected BumController Create()
	{
		if (prefabBum == null)
		{
			// Loads the prefab only when none was assigned, then stores it in the field so later
			// calls skip the load.
			prefabBum = (GameObject)Resources.Load("Bum");
		}
		
		GameObject gameObject = Instantiate(prefabBum, new Vector3(-999, -999, -999), Quaternion.identity) as GameObject;
		BumController controller = gameObject.GetComponent<BumController>();
		return controller;
	}
	
	#endregion // Private Functions
}
