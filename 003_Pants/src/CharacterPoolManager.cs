/*
 * Pools Pants.Character objects instantiated from the "SpriteAnimatatedCharacter" resource, unless
 * a prefab is assigned in the Inspector. Awake creates and releases preAllocate characters ahead
 * of time. Request creates a new one when the pool returns null. Requested characters get no Init
 * call, so callers must reset any state.
 */
using UnityEngine;

public class CharacterPoolManager : GenericPoolManager<Pants.Character>
{
	#region Inspector Variables
	
	public GameObject prefabCharacter = null;
	public int preAllocate = 3;
	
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
	
	public void Release(Pants.Character item)
	{
		OnReleaseObject(item);
	}
	
	public Pants.Character Request()
	{
		Pants.Character item = OnRequestObject();
		
		if (item == null)
		{
			item = Create();
		}
		
		return item;
	}

	#endregion // Public Functions
	
	#region Private Functions
	
	protected Pants.Character Create()
	{
		if (prefabCharacter == null)
		{
			prefabCharacter = (GameObject)Resources.Load("SpriteAnimatatedCharacter");
		}
		
		// Every instance starts at (-999, -999, -999), not at the origin.
		GameObject gameObject = Instantiate(prefabCharacter, new Vector3(-999, -999, -999), Quaternion.identity) as GameObject;
		Pants.Character character = gameObject.GetComponent<Pants.Character>();
		
		return character;
	}
	
	#endregion // Private Functions
}
