using UnityEngine;

namespace Pants
{
	/// <summary>
	/// The results after a round. Whichever way it closes (play again or back to the title), the
	/// death animation on the sidewalk goes back to its pool.
	/// </summary>
	public class GameOverView : MonoBehaviour
	{
		void OnDisable()
		{
			Game.CleanUpDeathAnimation();
		}
	}
}
