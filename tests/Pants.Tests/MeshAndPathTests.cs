/*
 * Builds meshes with each sprite mesh generator and checks their vertex counts, sizes, corner
 * positions and UVs. It also checks that modifiers added to a generator reshape its mesh, that the
 * path classes interpolate through their points, and that path builders rebuild a path from points
 * set on them. Generate puts a generator on a new object, gives it a picture, applies optional
 * settings and builds the mesh. Modifier adds a configured modifier to the same object, and the
 * generator picks it up through its MeshModifiers list.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Pants.Tests
{
	public class MeshAndPathTests : Scene
	{
		/// <summary>
		/// A generator on an object with a 64 x 64 picture, with its mesh built.
		/// </summary>
		private static Mesh Generate<T>(System.Action<T> setUp = null) where T : PropSpriteMeshGenerator
		{
			// Each call creates its own object, so meshes built by separate calls never share a
			// generator or modifiers.
			GameObject go = new GameObject(typeof(T).Name);
			T generator = go.AddComponent<T>();
			// Slot 0 gets the picture before setUp runs, so settings apply to a generator that
			// already has its atlas name.
			generator.Sprite.SetAtlasNameAtIndex("picture", 0);
			if (setUp != null)
			{
				setUp(generator);
			}
			// GenerateMesh runs after setUp so the mesh reflects every setting; the result is read
			// from the MeshFilter's shared mesh.
			generator.GenerateMesh();
			return go.GetComponent<MeshFilter>().sharedMesh;
		}

		[Fact]
		public void GeneratorsBuildTheirMeshesFromTheFrameAndUVs()
		{
			Mesh rect = Generate<PropRectSpriteMeshGenerator>();
			// An oval of 8 segments gives 8 triangles, so 8 * 3 indices.
			Mesh oval = Generate<PropOvalSpriteMeshGenerator>(g => g.SegmentCount = 8);
			// A 2 by 3 grid of cells has (2 + 1) * (3 + 1) = 12 vertices.
			Mesh grid = Generate<PropGridSpriteMeshGenerator>(g => { g.RowCount = 2; g.ColCount = 3; });
			// A 200 by 100 frame centred on 0 with 8 insets has 4 x 4 = 16 vertices. One inner
			// corner is at (-100 + 8, 50 - 8) = (-92, 42), with UV (8/64, 1 - 8/64) from the 64 px
			// picture.
			Mesh nineSlice = Generate<PropNineSliceSpriteMeshGenerator>(g => { g.CopyAtlasSize = false; g.Frame = new Bounds(Vector3.zero, new Vector3(200, 100, 0)); g.Left = g.Right = g.Top = g.Bottom = 8; });
			// The vertex insets of 20 move that inner corner to (-100 + 20, 50 - 20) = (-80, 30),
			// while the UV insets stay at 8.
			Mesh custom = Generate<PropNineSliceSpriteMeshCustom>(g => { g.CopyAtlasSize = false; g.Frame = new Bounds(Vector3.zero, new Vector3(200, 100, 0)); g.Left = g.Right = g.Top = g.Bottom = 8; g.VertLeft = g.VertRight = g.VertTop = g.VertBottom = 20; });
			// Four separate quads of 4 vertices each give 16 vertices.
			Mesh array = Generate<PropRectArraySpriteMeshGenerator>(g => { g.RowCount = 2; g.ColumnCount = 2; });

			Assert.Equal(4, rect.vertexCount);
			Assert.Equal(new Vector3(64, 64, 0), rect.bounds.size);
			Assert.Contains(new Vector2(1, 1), rect.uv);
			Assert.Equal(new Vector3(64, 64, 0), oval.bounds.size);
			Assert.Equal(8 * 3, oval.triangles.Length);
			Assert.Equal(12, grid.vertexCount);
			Assert.Equal(16, nineSlice.vertexCount);
			Assert.Contains(new Vector3(-92, 42, 0), nineSlice.vertices);
			Assert.Contains(new Vector2(8 / 64f, 1 - 8 / 64f), nineSlice.uv);
			Assert.Contains(new Vector3(-80, 30, 0), custom.vertices);
			Assert.Equal(16, array.vertexCount);
			// A change of the current picture is announced once its name is stored.
			PropSprite sprite = new GameObject("Sprite").AddComponent<PropSprite>();
			string announced = null;
			// The callback reads the name at the current index, so it only sees "picture" if the
			// name is stored before the announcement.
			sprite.currentAtlasChanged = s => announced = s.GetAtlasNameAtIndex(s.Index);
			sprite.SetAtlasNameAtIndex("picture", 0);
			Assert.Equal("picture", announced);
			// An oval at a depth is flat: its centre lies at the rim's depth.
			Assert.All(PropMeshGenerator.CreateOval(new Bounds(new Vector3(0, 0, 5), new Vector3(64, 64, 0))).vertices, v => Assert.Equal(5, v.z));
		}

		[Fact]
		public void ModifiersChangeTheMesh()
		{
			// The clamp frame is 32 wide, so the 64 by 64 rectangle is cut to 32 by 64.
			Mesh clamped = Generate<PropRectSpriteMeshGenerator>(g => g.MeshModifiers.Add(Modifier<PropClampMeshModifier>(g, m => m.Frame = new Bounds(Vector3.zero, new Vector3(32, 64, 0)))));
			// A 64 by 32 frame turned 90 degrees is 32 wide and 64 high, compared to three
			// decimals because of float error in the rotation.
			Mesh rotated = Generate<PropRectSpriteMeshGenerator>(g => { g.CopyAtlasSize = false; g.Frame = new Bounds(Vector3.zero, new Vector3(64, 32, 0)); g.MeshModifiers.Add(Modifier<PropRotateMeshModifier>(g, m => m.Rotation = new Vector3(0, 0, 90))); });
			Mesh sheared = Generate<PropRectSpriteMeshGenerator>(g => g.MeshModifiers.Add(Modifier<PropShearMeshModifier>(g, m => { m.Shear = new Vector3(10, 0, 0); m.AxisMask = PropAxis.y; })));
			Mesh tapered = Generate<PropRectSpriteMeshGenerator>(g => g.MeshModifiers.Add(Modifier<PropTaperMeshModifier>(g, m => m.Taper = new Vector3(10, 10, 0))));
			// Scale 2 on x doubles 64 to 128, and the offset moves the centre to x 10.
			Mesh moved = Generate<PropRectSpriteMeshGenerator>(g => g.MeshModifiers.Add(Modifier<PropTransformMeshModifier>(g, m => { m.Position = new Vector3(10, 0, 0); m.Scale = new Vector3(2, 1, 1); })));

			Assert.Equal(new Vector3(32, 64, 0), clamped.bounds.size);
			Assert.Equal(32, rotated.bounds.size.x, 3);
			Assert.Equal(64, rotated.bounds.size.y, 3);
			Assert.NotEqual(new Vector3(64, 64, 0), sheared.bounds.size);
			Assert.NotEqual(new Vector3(64, 64, 0), tapered.bounds.size);
			Assert.Equal(new Vector3(10, 0, 0), moved.bounds.center);
			Assert.Equal(new Vector3(128, 64, 0), moved.bounds.size);
			// A mesh with no UVs is clamped all the same.
			Mesh bare = new Mesh { vertices = new[] { new Vector3(-50, 0, 0), new Vector3(0, 10, 0), new Vector3(0, -10, 0) }, triangles = new[] { 0, 1, 2 } };
			// The bare mesh has no UVs. Its leftmost vertex at -50 is clamped to the 40 wide
			// frame's edge at -20.
			PropMeshModifier.ClampMesh(bare, new Bounds(Vector3.zero, new Vector3(40, 40, 0)));
			Assert.Equal(-20, bare.bounds.min.x);
		}

		/// <summary>
		/// Adds the modifier to the generator's object and configures it; the caller still has to
		/// add it to MeshModifiers.
		/// </summary>
		private static PropMeshModifier Modifier<T>(Component on, System.Action<T> setUp) where T : PropMeshModifier
		{
			T modifier = on.gameObject.AddComponent<T>();
			setUp(modifier);
			return modifier;
		}

		[Fact]
		public void PathsInterpolateThroughTheirPoints()
		{
			List<Vector3> points = new List<Vector3> { new Vector3(0, 0, 0), new Vector3(4, 4, 0), new Vector3(8, 0, 0) };

			// Two linear segments: t 0.5 falls on the joint (4, 4), and t 0.25 falls halfway along
			// the first segment, at (2, 2).
			Assert.Equal(new Vector3(4, 4, 0), new PropLinearBezierPath(points).Interpolate(0.5f));
			Assert.Equal(new Vector3(2, 2, 0), new PropLinearBezierPath(points).Interpolate(0.25f));
			// Quadratic at t 0.5: 1/4 * (0, 0) + 1/2 * (4, 4) + 1/4 * (8, 0) = (4, 2).
			Assert.Equal(new Vector3(4, 2, 0), new PropQuadraticBezierPath(points).Interpolate(0.5f));
			Assert.Equal(points[2], new PropQuadraticBezierPath(points).Interpolate(1));
			// The first and last points are doubled, and the asserts pin the spline to start on
			// points[0], pass points[1] at t 2/3 and end on points[2].
			PropSplinePath spline = new PropSplinePath(new List<Vector3> { points[0], points[0], points[1], points[2], points[2] });
			Assert.Equal(points[0], spline.Interpolate(0));
			Assert.Equal(points[1], spline.Interpolate(2 / 3f));
			Assert.Equal(points[2], spline.Interpolate(1));
		}

		[Fact]
		public void BuildersRebuildTheirPathsFromTheirPoints()
		{
			GameObject go = new GameObject("Paths");
			PropLinearBezierPathBuilder linear = go.AddComponent<PropLinearBezierPathBuilder>();
			PropQuadraticBezierPathBuilder quadratic = go.AddComponent<PropQuadraticBezierPathBuilder>();
			PropCubicBezierPathBuilder cubic = go.AddComponent<PropCubicBezierPathBuilder>();
			PropSplinePathBuilder spline = go.AddComponent<PropSplinePathBuilder>();

			linear.points = new List<Vector3> { Vector3.zero, new Vector3(10, 0, 0) };
			quadratic.points = new List<Vector3> { Vector3.zero, new Vector3(5, 10, 0), new Vector3(10, 0, 0) };
			cubic.points = new List<Vector3> { Vector3.zero, new Vector3(0, 10, 0), new Vector3(10, 10, 0), new Vector3(10, 0, 0) };
			spline.points = new List<Vector3> { Vector3.zero, Vector3.zero, new Vector3(10, 0, 0), new Vector3(10, 0, 0) };
			// Setting points alone is not read here; UpdatePath rebuilds each builder's path
			// before it is sampled.
			linear.UpdatePath();
			quadratic.UpdatePath();
			cubic.UpdatePath();
			spline.UpdatePath();

			Assert.Equal(new Vector3(5, 0, 0), linear.path.Interpolate(0.5f));
			// Quadratic at 0.5: 1/2 * (5, 10) + 1/4 * (10, 0) = (5, 5).
			Assert.Equal(new Vector3(5, 5, 0), quadratic.path.Interpolate(0.5f));
			// Cubic at 0.5: x = 3/8 * 10 + 1/8 * 10 = 5, y = 3/8 * 10 + 3/8 * 10 = 7.5.
			Assert.Equal(new Vector3(5, 7.5f, 0), cubic.path.Interpolate(0.5f));
			Assert.Equal(new Vector3(10, 0, 0), spline.path.Interpolate(1));
		}
	}
}
