/*
 * Base type for paths that map a float parameter to a position.
 */
using UnityEngine;

public abstract class PropPath
{
	public abstract Vector3 Interpolate (float t);
}
