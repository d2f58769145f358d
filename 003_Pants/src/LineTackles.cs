/*
 * Sprite tackles whose animation speed and facing follow the clothing line's scroll movement.
 */
using UnityEngine;

public class LineTackle : MonoBehaviour
{
	public Animator animator;
	protected Transform _transform;

	void Awake()
	{
		_transform = transform;
		animator = GetComponent<Animator>();
		animator.speed = 0;
	}

	/// <summary>
	/// Sign sets facing and zero keeps it; speed reaches 2 at an absolute delta of 4, e.g. delta 2
	/// gives 1.
	/// </summary>
	public void Move(float delta)
	{
		// Get direction
		if(delta < 0)
			_transform.localScale = new Vector3(-1, 1, 1);
		else if(delta > 0)
			_transform.localScale = new Vector3(1, 1, 1);

		// Get speed
		animator.speed = Mathf.Lerp(0, 2.0f, Mathf.Abs(delta) * 0.25f);
	}


}

public class ShirtsLineTackle : LineTackle
{
	
}
