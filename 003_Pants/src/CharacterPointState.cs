/*
 * States from Death at 0 upward; Count equals how many precede it.
 */
using UnityEngine;

public enum CharacterPointState
{
	Death = 0,
	One,
	Two,
	Special,
	Count,
}
