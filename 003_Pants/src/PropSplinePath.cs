/*
 * Catmull-Rom spline through a copy of the given positions. A short, non-empty list is padded by
 * repeating its last point until it has three. Interpolate picks a span from spline_t and blends
 * four neighbouring positions with Catmull-Rom weights, clamping the indices at both ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class PropSplinePath : PropPath{
	private int _count;

	public PropSplinePath (List<Vector3> positions){
		Positions = new List<Vector3>(positions);

		while (Positions.Count > 0 && Positions.Count < 3){
			Positions.Add(Positions[Positions.Count - 1]);
		}

		_count = Positions.Count;
	}

	public List<Vector3> Positions { get; protected set; }

	public override Vector3 Interpolate(float spline_t){
		if (_count == 0){
			return Vector3.zero;
		}

		// Each span covers 1/(count-2) of the parameter. Example with 5 positions and
		// spline_t=0.5: deltaSpeed=1/3, spline=1 and modT=0.5, which blends positions 0 to 3.
		float deltaSpeed = 1f / (_count - 2f);

		int spline = (int)(Mathf.Abs(spline_t) / deltaSpeed);
		int p0 = Mathf.Clamp(spline - 1, 0, _count - 1);
		int p1 = Mathf.Clamp(spline, 0, _count - 1);
		int p2 = Mathf.Clamp(spline + 1, 0, _count - 1);
		int p3 = Mathf.Clamp(spline + 2, 0, _count - 1);

		float modT = (spline_t - deltaSpeed * spline) / deltaSpeed;

		float t2 = modT * modT;
		float t3 = t2 * modT;

		float m0 = 0.5f * (-t3 + 2.0f * t2 - modT);
		// At modT=0 this weight is 1 and the others are 0, so the curve passes through
		// Positions[p1].
		float m1 = 0.5f * ( 3.0f * t3 - 5.0f * t2 + 2f);
		float m2 = 0.5f * (-3.0f * t3 + 4.0f * t2 + modT);
		float m3 = 0.5f * ( t3 - t2);
		
		return Positions[p0] * m0 + Positions[p1] * m1 + Positions[p2] * m2 + Positions[p3] * m3;
	}
}
