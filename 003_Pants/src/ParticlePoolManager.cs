/*
 * Pools ParticleSystem instances made from a Resources prefab. Start parks preAllocate copies.
 * Request reuses a parked one or creates a new one, and Release returns it to the pool.
 */
using UnityEngine;

public class ParticlePoolManager : GenericPoolManager<ParticleSystem>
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

	public void Release(ParticleSystem item)
	{
		OnReleaseObject(item);
	}

	public ParticleSystem Request()
	{
		ParticleSystem obj = OnRequestObject();

		if (obj == null)
		{
			obj = Create();
		}

		return obj;
	}

	protected ParticleSystem Create()
	{
		if (prefab == null)
		{
			prefab = Resources.Load<GameObject>(prefabName);
		}

		Vector3 position = new Vector3(-999.0f, -999.0f, -999.0f);

		Quaternion orientation = Quaternion.identity;

		// If the prefab has no ParticleSystem, this returns null. Passing that null to Release is
		// then ignored by the base pool.
		return (Instantiate(prefab, position, orientation) as GameObject).GetComponent<ParticleSystem>();
	}
}
