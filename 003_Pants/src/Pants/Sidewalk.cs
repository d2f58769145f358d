/*
 * Calls Die on any Character whose collider enters this object's 2D trigger; other colliders are
 * ignored.
 */
using UnityEngine;

namespace Pants
{
	public class Sidewalk : MonoBehaviour
	{
		
		private void OnTriggerEnter2D(Collider2D other)
		{
			Character c = other.gameObject.GetComponent<Character>();
			
			if (c != null)
			{
				c.Die();
			}
		}
	}
}
