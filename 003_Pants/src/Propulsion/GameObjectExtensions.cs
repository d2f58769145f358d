using UnityEngine;

namespace Propulsion
{
	public static class GameObjectExtensions
	{
		/// <summary>
		/// The component of that type on the object, added when there is none.
		/// </summary>
		public static T FindOrAddComponent<T>(this GameObject go) where T : Component
		{
			Component c = go.GetComponent(typeof(T));
			return c != null ? (T)c : go.AddComponent<T>();
		}
	}
}
