/*
 * Keeps a pool of CharacterLocationNotification components. Awake fills it with preAllocate items,
 * and Request falls back to Create when the pool returns null. Unlike the prefab-based pools,
 * Create builds each item as a new empty GameObject with the component added. Reused items are
 * returned as they are, with no Init call.
 */
using UnityEngine;

public class CharacterLocationNotifictationPoolManager : GenericPoolManager<Pants.CharacterLocationNotification>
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
	
	public void Release(Pants.CharacterLocationNotification item)
	{
		OnReleaseObject(item);
	}
	
	public Pants.CharacterLocationNotification Request()
	{
		Pants.CharacterLocationNotification item = OnRequestObject();
		
		if (item == null)
		{
			item = Create();
		}
		
		return item;
	}

	#endregion // Public Functions
	
	#region Private Functions
	
	protected Pants.CharacterLocationNotification Create()
	{
		// Each call makes a separate GameObject, so a pool with n items owns n scene objects.
		GameObject gameObject = new GameObject("CharacterLocationNotification");
		Pants.CharacterLocationNotification  notification = gameObject.AddComponent<Pants.CharacterLocationNotification>();
		
		return notification;
	}
	
	#endregion // Private Functions
}
