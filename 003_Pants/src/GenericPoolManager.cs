/*
 * Keeps inactive components in a first-in, first-out queue under the pool's own object. Release
 * deactivates and enqueues an item. Request dequeues it, unparents it and reactivates it, or
 * returns null when the queue is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class GenericPoolManager<T>  : MonoBehaviour where T : Component
{
	protected Queue<T>	availableObjects	= new Queue<T>();

	protected virtual void Awake()
	{

	}

	protected virtual void OnReleaseObject(T item)
	{
		// A null item is dropped and never queued.
		if(item != null && transform != null)
		{
			item.transform.parent = transform;

			item.gameObject.SetActive(false);
		
			availableObjects.Enqueue(item);
		}
	}

	protected virtual T OnRequestObject()
	{
		T item = null;

		if (availableObjects.Count > 0)
		{
			item = availableObjects.Dequeue();
		}

		if (item == null)
		{
			return null;
		}

		item.transform.parent = null;

		item.gameObject.SetActive(true);

		return item;
	}
}
