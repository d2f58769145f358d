/*
 * Pools instances of a prefab from Resources and hands them out by Transform. Start pre-fills the
 * pool with preAllocate parked copies. Request reuses a parked copy or makes a new one, and
 * Release parks it again.
 */
using UnityEngine;

public class ComponentPoolManager : GenericPoolManager<Transform>
{
	private GameObject prefab;

	public string prefabName = string.Empty;

	public int preAllocate = 1;

	private void Start()
	{
		for (int i = 0; i < preAllocate; i++)
		{
			Release(Create());
		}
	}

	public void Release(Transform item)
	{
		OnReleaseObject(item);
	}

	public Transform Request()
	{
		Transform obj = OnRequestObject();

		if (obj == null)
		{
			obj = Create();
		}

		return obj;
	}

	protected Transform Create()
	{
		if (prefab == null)
		{
			// The prefab is loaded on the first Create and then cached.
			prefab = Resources.Load<GameObject>(prefabName);
		}

		Vector3 position = new Vector3(-999.0f, -999.0f, -999.0f);

		Quaternion orientation = Quaternion.identity;

		return (Instantiate(prefab, position, orientation) as GameObject).transform;
	}
}
