using UnityEngine;
using System.Collections.Generic;
using Propulsion;

/// <summary>
/// Base class for mesh modifiers to inherit from. PropMeshModifier provides common mesh modification functions for the modifiers to use.
/// </summary>
public abstract class PropMeshModifier : MonoBehaviour
{
	/// <summary>
	/// Internal function that clamps the mesh to the given frame specified.
	/// </summary>
	/// <remarks>
	/// 	The function loops through all of the vertices and determines which one's need clamping. Vertices
	/// 	that are outside of the frame are clamped to the frame. Based on this clamp distance, the UV of
	/// 	each clamped vertex is moved towards the UV of the closest linked vertex inside the frame.
	/// 	<para>
	/// 		This is a private function.
	/// 	</para>
	/// </remarks>
	/// <param name="mesh">
	/// The mesh to be clamped.
	/// </param>
	/// <param name="frame">
	/// The frame to clamp the mesh to.
	/// </param>
	/// <param name="axis">
	/// The axis to checked against.
	/// </param>
	/// <seealso cref="ClampMesh"/>
	private static void ClampAxis(Mesh mesh, Bounds frame, int axis)
	{
		if (mesh == null || mesh.vertexCount == 0)
		{
			return;
		}

		Vector3 min = frame.min;
		Vector3 max = frame.max;
		// Nothing to do when the mesh bounds already lie inside the frame.
		if (frame.Contains(mesh.bounds.min) && frame.Contains(mesh.bounds.max))
		{
			return;
		}
		
		// Writes go to these copies while every read below uses the mesh's unchanged vertices and
		// UVs. Distances and UV blends therefore use the original positions.
		Vector3[] vertices = new Vector3[mesh.vertexCount];
		mesh.vertices.CopyTo(vertices, 0);
		
		Vector2[] uvs = new Vector2[mesh.uv.Length];
		mesh.uv.CopyTo(uvs, 0);
		
		for (int i = 0; i < mesh.vertexCount; i++)
		{
			if (!frame.Contains(mesh.vertices[i]))
			{
				vertices[i] = Clamp(mesh.vertices[i], min, max);
				List<int> polygon = PropMeshModifier.VertexIndicesLinkedByPolygon(mesh, i);
				
				// Find the closest vertex to be linked to this one which is inside the bounds
				int closestVertexIndex = -1;
				float closestDistance = float.MaxValue;
				// Only vertices that share a triangle with i and lie inside the frame are
				// candidates; the nearest one is used.
				for (int j = 0; j < polygon.Count; j++)
				{
					if (frame.Contains(mesh.vertices[polygon[j]]))
					{
						float dist = Vector3.Distance(mesh.vertices[i], mesh.vertices[polygon[j]]);
						if (dist < closestDistance)
						{
							closestVertexIndex = polygon[j];
							closestDistance = dist;
						}
					}
				}
				
				// With no linked vertex inside, or no UVs, the position is still clamped but no UV
				// moves.
				if (closestVertexIndex == -1 || uvs.Length == 0)
				{
					continue;
				}
				
				// This is the fraction of the way to the neighbour that the clamp moved the
				// vertex. A 2-unit move with the neighbour 8 units away gives 0.25, moving the UV
				// a quarter of the way to the neighbour's UV.
				float distRatio = Vector3.Distance(vertices[i], mesh.vertices[i]) / closestDistance;
				
				uvs[i] = Vector2.Lerp(mesh.uv[i], mesh.uv[closestVertexIndex], distRatio);
			}
		}
		
		mesh.vertices = vertices;
		mesh.uv = uvs;
		// Bounds are recalculated so that the next axis pass in ClampMesh sees the clamped
		// extents.
		mesh.RecalculateBounds();
	}
	
	/// <summary>
	/// Clamps the mesh.
	/// </summary>
	/// <param name='mesh'>
	/// The mesh to clamp.
	/// </param>
	/// <param name='frame'>
	/// The frame to clamp the mesh to.
	/// </param>
	public static void ClampMesh(Mesh mesh, Bounds frame)
	{
		if (mesh != null)
		{
			// The target for each pass is the current bounds narrowed on one axis only, so a pass
			// moves vertices along that axis alone. Mesh x -10..10 with frame x -5..5 gives a
			// target of x -5..5 with y and z unchanged. Passes run x, then y, then z, each keeping
			// the narrowing of the earlier ones.
			Bounds bounds = new Bounds(mesh.bounds.center, mesh.bounds.size);
			if (frame.min.x > bounds.min.x || frame.max.x < bounds.max.x)
			{
				Vector3 forcedFitMin = bounds.min;
				Vector3 forcedFitMax = bounds.max;
				
				forcedFitMin.x = Mathf.Clamp(forcedFitMin.x, frame.min.x, frame.max.x);
				forcedFitMax.x = Mathf.Clamp(forcedFitMax.x, frame.min.x, frame.max.x);
				bounds.SetMinMax(forcedFitMin, forcedFitMax);
				
				ClampAxis(mesh, bounds, 0);
			}
			
			if (frame.min.y > bounds.min.y || frame.max.y < bounds.max.y)
			{
				Vector3 forcedFitMin = bounds.min;
				Vector3 forcedFitMax = bounds.max;
				
				forcedFitMin.y = Mathf.Clamp(forcedFitMin.y, frame.min.y, frame.max.y);
				forcedFitMax.y = Mathf.Clamp(forcedFitMax.y, frame.min.y, frame.max.y);
				bounds.SetMinMax(forcedFitMin, forcedFitMax);
				
				ClampAxis(mesh, bounds, 1);
			}
			
			if (frame.min.z > bounds.min.z || frame.max.z < bounds.max.z)
			{
				Vector3 forcedFitMin = bounds.min;
				Vector3 forcedFitMax = bounds.max;
				
				forcedFitMin.z = Mathf.Clamp(forcedFitMin.z, frame.min.z, frame.max.z);
				forcedFitMax.z = Mathf.Clamp(forcedFitMax.z, frame.min.z, frame.max.z);
				bounds.SetMinMax(forcedFitMin, forcedFitMax);
				
				ClampAxis(mesh, bounds, 2);
			}
		}
	}

	/// <summary>
	/// Modifies the mesh.
	/// </summary>
	/// <param name='mesh'>
	/// The mesh to modify.
	/// </param>
	public virtual void ModifyMesh(Mesh mesh)
	{
	
	}

	/// <summary>
	/// Determines if value is between min and max.
	/// </summary>
	/// <returns>
	/// <c>true</c> if the specified value is between min and max; otherwise, <c>false</c>.
	/// </returns>
	/// <param name='v'>
	/// The floating point value.
	/// </param>
	/// <param name='min'>
	/// The minimum value.
	/// </param>
	/// <param name='max'>
	/// The maximum value.
	/// </param>
	public static bool Contains(float v, float min, float max)
	{
		// Both ends count as inside, with Mathf.Approximately tolerance at each.
		return (v > min && v < max) || Mathf.Approximately(v, min) || Mathf.Approximately(v, max);
	}

	/// <summary>
	/// Completes the squared distance formula between A and B.
	/// </summary>
	/// <returns>
	/// The squared distance between A and B.
	/// </returns>
	/// <param name='a'>
	/// The vector 3 A.
	/// </param>
	/// <param name='b'>
	/// The vector 3 b.
	/// </param>
	public static float SqDist(Vector3 a, Vector3 b)
	{
		// Leaves out the square root, which is enough when only comparing distances.
		return (a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z);
	}

	/// <summary>
	/// Clamps the value of vector to the minimum/maximum bounds provided.
	/// </summary>
	/// <returns>
	/// The vector with value clamped to bounds.
	/// </returns>
	/// <param name='v'>
	/// The vector 3 to be clamped.
	/// </param>
	/// <param name='min'>
	/// The minimum float value that can be attained.
	/// </param>
	/// <param name='max'>
	/// The maximum float value that can be attained.
	/// </param>
	public static Vector3 Clamp(Vector3 v, Vector3 min, Vector3 max)
	{
		return new Vector3(Mathf.Clamp(v.x, min.x, max.x), Mathf.Clamp(v.y, min.y, max.y), Mathf.Clamp(v.z, min.z, max.z));
	}

	/// <summary>
	/// Bounds the max distance between the stated origin and provided bounds.
	/// </summary>
	/// <returns>
	/// The max distance.
	/// </returns>
	/// <param name='bounds'>
	/// The bounds used to calculation the distance of the max X, Y and Z dimensions from the origin.
	/// </param>
	/// <param name='origin'>
	/// The origin.
	/// </param>
	public static Vector3 MaxDistance(Bounds bounds, Vector3 origin)
	{
		// For each axis this is the larger distance from origin to either face. Bounds x -2..6
		// with origin x 1 gives max(3, 5) = 5.
		float dx = Mathf.Max(Mathf.Abs(bounds.min.x - origin.x), Mathf.Abs(bounds.max.x - origin.x));
		float dy = Mathf.Max(Mathf.Abs(bounds.min.y - origin.y), Mathf.Abs(bounds.max.y - origin.y));
		float dz = Mathf.Max(Mathf.Abs(bounds.min.z - origin.z), Mathf.Abs(bounds.max.z - origin.z));
	
		return new Vector3(dx, dy, dz);
	}
	
	/// <summary>
	/// Determines vertices linked along the polygons of the mesh.
	/// </summary>
	/// <returns>
	/// The linked indices list.
	/// </returns>
	/// <param name='mesh'>
	/// The mesh which contains the polygons to check.
	/// </param>
	/// <param name='vertex'>
	/// The vertex to check against the polygons.
	/// </param>
	public static List<int> VertexIndicesLinkedByPolygon(Mesh mesh, int vertex)
	{
		List<int> indices = new List<int>();
		// Triangles are stored as three indices each, so (i / 3) * 3 is the start of the triangle
		// holding i. For i = 7, it checks entries 6, 7 and 8. The result skips the slot being
		// matched and holds no duplicates.
		int max = mesh.triangles.Length;
		for (int i = 0; i < max; i++)
		{
			if (mesh.triangles[i] == vertex)
			{
				int arrayIndex = (i / 3) * 3;
				for (int j = arrayIndex; j < arrayIndex + 3; j++)
				{
					if (i == j)
					{
						continue;
					}
					
					if (!indices.Contains(mesh.triangles[j]))
					{
						indices.Add(mesh.triangles[j]);
					}
				}
			}
		}
		
		return indices;
	}
	
	/// <summary>
	/// Rotates the mesh based on a rotation provided around the zero origin.
	/// </summary>
	/// <param name='mesh'>
	/// The mesh to rotate.
	/// </param>
	/// <param name='rotation'>
	/// The rotation value to rotate the mesh by.
	/// </param>
	public static void RotateMesh(Mesh mesh, Vector3 rotation)
	{
		RotateMesh(mesh, rotation, Vector3.zero);
	}

	/// <summary>
	/// Rotates the mesh based on a rotation provided around the origin provided.
	/// </summary>
	/// <param name='mesh'>
	/// The mesh to rotate.
	/// </param>
	/// <param name='rotation'>
	/// The rotation value to rotate the mesh by.
	/// </param>
	/// <param name='origin'>
	/// The origin point which to rotate the mesh around.
	/// </param>
	public static void RotateMesh(Mesh mesh, Vector3 rotation, Vector3 origin)
	{
		// Rotation is in degrees. A zero vector returns at once, and each axis near zero is
		// skipped.
		if (mesh == null || rotation == Vector3.zero)
		{
			return;
		}
		
		Vector3[] vertices = mesh.vertices;
		
		Vector3 rot = new Vector3(0.0174532924f * rotation.x, 0.0174532924f * rotation.y, 0.0174532924f * rotation.z); // Convert to radians
		for (var i = 0; i < mesh.vertexCount; i++)
		{
			Vector3 vertex = vertices[i];
			
			// Vertices are rotated about origin, about x then y then z.
			vertex -= origin;
			
			if (!Mathf.Approximately(rotation.x, 0))
			{
				// The old value is kept because the first coordinate is overwritten before the
				// second uses it.
				float oldZ = vertex.z;
				vertex.z = vertex.z * Mathf.Cos(rot.x) - vertex.y * Mathf.Sin(rot.x);
				vertex.y = vertex.y * Mathf.Cos(rot.x) + oldZ * Mathf.Sin(rot.x);
			}
			
			if (!Mathf.Approximately(rotation.y, 0))
			{
				float oldX = vertex.x;
				vertex.x = vertex.x * Mathf.Cos(rot.y) - vertex.z * Mathf.Sin(rot.y);
				vertex.z = vertex.z * Mathf.Cos(rot.y) + oldX * Mathf.Sin(rot.y);
			}
			
			if (!Mathf.Approximately(rotation.z, 0))
			{
				float oldX = vertex.x;
				vertex.x = vertex.x * Mathf.Cos(rot.z) - vertex.y * Mathf.Sin(rot.z);
				vertex.y = vertex.y * Mathf.Cos(rot.z) + oldX * Mathf.Sin(rot.z);
			}
			
			vertex += origin;
			
			vertices[i] = vertex;
		}
		
		mesh.vertices = vertices;
		mesh.RecalculateBounds();
	}

	/// <summary>
	/// Shears the mesh across the X, Y and Z axes based on a shearing provided.
	/// </summary>
	/// <param name='mesh'>
	/// The mesh to shear.
	/// </param>
	/// <param name='shearing'>
	/// The shearing that defines the level of shear.
	/// </param>
	public static void ShearMesh(Mesh mesh, Vector3 shearing)
	{
		ShearMesh(mesh, shearing, Vector3.zero);
	}

	/// <summary>
	/// Shears the mesh across the X, Y and Z axes based on a shearing provided and the origin point provided.
	/// </summary>
	/// <param name='mesh'>
	/// The mesh to shear.
	/// </param>
	/// <param name='shearing'>
	/// The shearing that defines the level of shear.
	/// </param>
	/// <param name='origin'>
	/// The origin to shear the mesh from/around.
	/// </param>
	public static void ShearMesh(Mesh mesh, Vector3 shearing, Vector3 origin)
	{
		ShearMesh(mesh, shearing, origin, PropAxis.x | PropAxis.y | PropAxis.z);
	}

	/// <summary>
	/// Shears the mesh across the X, Y and Z axes based on a shearing provided, an origin and only the axes defined in the mask.
	/// </summary>
	/// <param name='mesh'>
	/// The mesh to shear.
	/// </param>
	/// <param name='shearing'>
	/// The shearing that defines the level of shear.
	/// </param>
	/// <param name='origin'>
	/// The origin to shear the mesh from/around.
	/// </param>
	/// <param name='mask'>
	/// The writing mask to be applied to which axes to shear around.
	/// </param>
	public static void ShearMesh(Mesh mesh, Vector3 shearing, Vector3 origin, PropAxis mask)
	{
		if (mesh == null || shearing == Vector3.zero)
		{
			return;
		}
		
		Vector3[] vertices = mesh.vertices;
		// The bounds read in this loop are the pre-shear ones, because vertices are written back
		// only after it.
		for (var i = 0; i < mesh.vertexCount; i++)
		{
			Vector3 vertex = vertices[i];
			
			// Displacement grows with distance from origin, scaled by mesh size on that axis.
			// shearing is the offset at one full mesh size from origin: size.x 100, shearing.y 20
			// and x 50 give y += 10. Zero-size axes are skipped, and later axes see values already
			// moved by earlier ones.
			if (mesh.bounds.size.x > 0 && (mask & PropAxis.x) == PropAxis.x)
			{
				vertex.y += shearing.y * (vertex.x - origin.x) / mesh.bounds.size.x;
				vertex.z += shearing.z * (vertex.x - origin.x) / mesh.bounds.size.x;
			}
			
			if (mesh.bounds.size.y > 0 && (mask & PropAxis.y) == PropAxis.y)
			{
				vertex.x += shearing.x * (vertex.y - origin.y) / mesh.bounds.size.y;
				vertex.z += shearing.z * (vertex.y - origin.y) / mesh.bounds.size.y;
			}
			
			if (mesh.bounds.size.z > 0 && (mask & PropAxis.z) == PropAxis.z)
			{
				vertex.x += shearing.x * (vertex.z - origin.z) / mesh.bounds.size.z;
				vertex.y += shearing.y * (vertex.z - origin.z) / mesh.bounds.size.z;
			}
			
			vertices[i] = vertex;
		}
		
		mesh.vertices = vertices;
		mesh.RecalculateBounds();
	}

	/// <summary>
	/// Tapers the mesh based on a taper amount provided across the X, Y and Z axes.
	/// </summary>
	/// <param name='mesh'>
	/// The mesh to taper.
	/// </param>
	/// <param name='taper'>
	/// The taper amount in which to apply to the mesh.
	/// </param>
	public static void TaperMesh(Mesh mesh, Vector3 taper)
	{
		TaperMesh(mesh, taper, Vector3.zero);
	}

	/// <summary>
	/// Tapers the mesh based on a taper amount and origin amount provided across the X, Y and Z axes.
	/// </summary>
	/// <param name='mesh'>
	/// The mesh to taper.
	/// </param>
	/// <param name='taper'>
	/// The taper amount in which to apply to the mesh.
	/// </param>
	/// <param name='origin'>
	/// The origin in which to taper the mesh from.
	/// </param>
	public static void TaperMesh(Mesh mesh, Vector3 taper, Vector3 origin)
	{
		if (mesh == null || taper == Vector3.zero)
		{
			return;
		}
		
		Vector3[] vertices = mesh.vertices;
		for (var i = 0; i < mesh.vertexCount; i++)
		{
			Vector3 vertex = vertices[i];
			
			// The factor is the product of the normalised distances from origin; a flat axis
			// counts as 1. Size 100×50, flat z, vertex (50,25) gives 0.25, so taper.x 8 moves x by
			// 2. Vertices move away from origin on each side, and a vertex on origin along any
			// non-flat axis does not move.
			float otherX = Mathf.Approximately(mesh.bounds.size.x, 0) ? 1 : Mathf.Abs((vertex.x - origin.x) / (mesh.bounds.size.x));
			float otherY = Mathf.Approximately(mesh.bounds.size.y, 0) ? 1 : Mathf.Abs((vertex.y - origin.y) / (mesh.bounds.size.y));
			float otherZ = Mathf.Approximately(mesh.bounds.size.z, 0) ? 1 : Mathf.Abs((vertex.z - origin.z) / (mesh.bounds.size.z));
			float otherTaper = otherX * otherY * otherZ;
			float modX = vertex.x < origin.x ? -1 : +1;
			float modY = vertex.y < origin.y ? -1 : +1;
			float modZ = vertex.z < origin.z ? -1 : +1;
			
			vertices[i] = new Vector3(vertex.x + taper.x * otherTaper * modX, vertex.y + taper.y * otherTaper * modY, vertex.z + taper.z * otherTaper * modZ);
		}
		
		mesh.vertices = vertices;
		mesh.RecalculateBounds();
	}

	/// <summary>
	/// Transforms the mesh by a position, rotation and scale.
	/// </summary>
	/// <param name='mesh'>
	/// The mesh to transform.
	/// </param>
	/// <param name='position'>
	/// The position in which to transform the mesh to.
	/// </param>
	/// <param name='rotation'>
	/// The rotation to transform the mesh by.
	/// </param>
	/// <param name='scale'>
	/// The scale to transform the mesh by.
	/// </param>
	public static void TransformMesh(Mesh mesh, Vector3 position, Vector3 rotation, Vector3 scale)
	{
		if (mesh == null)
		{
			return;
		}
		
		var matrix = Matrix4x4.identity;
		
		Quaternion q = Quaternion.identity;
		// rotation is in Euler degrees. SetTRS scales, then rotates, then translates each vertex.
		q.eulerAngles = rotation;
		
		matrix.SetTRS(position, q, scale);
		
		var vertices = mesh.vertices;
		for (var i = 0; i < mesh.vertexCount; i++)
		{
			vertices[i] = matrix.MultiplyPoint3x4(vertices[i]);
		}
		
		mesh.vertices = vertices;
		mesh.RecalculateBounds();
	}
}
