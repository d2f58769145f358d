using UnityEngine;

namespace Pants
{
	/// <summary>
	/// One screen of the game: where it sits on screen and where it waits off screen, as local
	/// positions.
	/// </summary>
	public class ViewController : MonoBehaviour
	{
		public Vector3 Left;
		public Vector3 Center;
	}
}
