/*
 * Static helpers for resetting and parenting transforms, creating child objects, resizing a sprite
 * view, and starting the squash animation that button presses share.
 */
using UnityEngine;
using Propulsion.Animation;

namespace Common
{
	public static class Extensions
	{
		public static void Reset(this Transform t)
		{
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
		}

		/// <summary>
		/// Parents first, so the zeroed position, rotation and unit scale are relative to the new
		/// parent.
		/// </summary>
		public static void Reset(this Transform t, Transform parent)
		{
			t.parent = parent;
			t.Reset();
		}

		public static void Reset(this Component c, Component parent)
		{
			c.transform.Reset(parent.transform);
		}

		public static T AddChildComponent<T>(this GameObject obj, string objName) where T : Component
		{
			GameObject go = new GameObject(objName);
			go.transform.Reset(obj.transform);
			return go.AddComponent<T>();
		}

		public static Transform AddChild(this GameObject obj, string objName)
		{
			GameObject go = new GameObject(objName);
			go.transform.Reset(obj.transform);
			return go.transform;
		}

		/// <summary>
		/// Regenerates the mesh; then, when the sprite has an atlas, keeps BaseFrame at the atlas
		/// size and sets Frame to that size times scale.
		/// </summary>
		public static void Scale(this PropSpriteView s, float scale)
		{
			// This changes how the pixel estimation works. We just want to use the full size
			s.MeshGenerator.CopyAtlasSize = false;
			s.MeshGenerator.GenerateMesh();
			if(s.Sprite.Atlas != null)
			{
				// Keep cache of original frame
				s.View.BaseFrame = new Bounds(Vector3.zero, s.Sprite.Atlas.Size);
				s.View.Frame = new Bounds(Vector3.zero, s.Sprite.Atlas.Size * scale); // Only want to change size
			}
			s.View.Layout();
		}

		public static PropAnimator ButtonAnim(Transform trans, System.Action<PropAnimator> animCompleteDelegate)
		{
			// Returns null without animating while a PropAnimator is already on the transform, so
			// a repeat press mid-animation never reaches the completion delegate.
			if(trans.GetComponent<PropAnimator>() != null) return null;
			PropAnimator anim = trans.ScaleToLocal(new Vector3(1.1f, 0.5f, 0.7f));
			anim.AnimationControl.duration = 0.1f;
			anim.AnimationControl.loopCount = 1;
			anim.AnimationControl.loopType = PropAnimationControl.LoopType.PingPong;
			anim.AnimationControl.EaseType = PropEasingEquations.EaseType.easeInOutBounce;

			anim.animatorDidComplete = animCompleteDelegate;

			return anim;
		}
	}
}
