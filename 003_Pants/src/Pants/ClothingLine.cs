/*
 * Builds and runs one horizontal line of clothing that the player scrolls by panning. Create makes
 * the object and sets the type and spacing pattern, Awake adds the collider, line sprite and
 * container, and Start lays out 15 buckets in a looped list, fills some and begins a timed refill.
 * Pan deltas and, after release, a float animator's deceleration all go through Scroll, which
 * shifts every bucket, tilts them, drives the tackle animations and wraps buckets that leave one
 * side around to the other.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Common;

namespace Pants
{
	public class ClothingLine : MonoBehaviour
	{
		public Transform _transform;
		protected float leftSideStarting;
		private LineTackle[] lineTackles;
		private int numberOfColumns = 15;
		private bool hasSpecial;
		private int spacingModulas = 2;
		private ClothingType type;
		private bool inverseSpacing;

		private Vector3 panPosition;

		private Transform clothingContainer;

		/// <summary>
		/// Circular list of buckets; First is reassigned as buckets wrap from one end to the other.
		/// </summary>
		private LoopedList<ClothingBucket> clothingBuckets = new LoopedList<ClothingBucket>();
		private ClothingBucket clonedBucket;

		private float screenAdjustmentMultiplier = 1f;

		/// <summary>
		/// Fraction of velocity removed per simulated 0.033 s step in Declerate.
		/// </summary>
		protected float _decelerationRate = 0.75f;
		public BoxCollider boxCollider;
		private float deltaPosition;
		private Vector3 totalTranslation;

		/// <summary>
		/// Smoothed per-event pan delta, used only to size the fling after release.
		/// </summary>
		private Vector2 velocity;


		/// <summary>
		/// minX and maxX bound the visible band at plus or minus 45% of Game.width; buckets past
		/// them are refilled or wrapped.
		/// </summary>
		private float minX;

		private float maxX;

		public static event System.EventHandler movedLine;

		private int clothesCount;

		private PropFloatAnimator floatAnimator;
		private float previousFloatValue;

		/// <summary>
		/// Awake runs inside AddComponent, before type and spacing are assigned; Start runs later
		/// and reads them. spacingModulas must be non-zero, as Start takes i modulo it.
		/// </summary>
		public static ClothingLine Create(ClothingType type, Transform parent, int spacingModulas, bool inverseSpacing)
		{
			GameObject g = new GameObject("ClothingLine: " + type.ToString());
			g.transform.parent = parent;
			g.layer = (int)Layers.Lines;
			ClothingLine l = g.AddComponent<ClothingLine>();
			l.type = type;
			l.spacingModulas = spacingModulas;
			l.inverseSpacing = inverseSpacing;
			return l;
		}

		void Awake()
		{
			_transform = transform;

			maxX = Game.width * 0.45f;
			minX = -maxX;

			// A kinematic body without gravity lets the trigger collider take part in physics
			// without being moved by it.
			Rigidbody body = gameObject.AddComponent<Rigidbody>();
			body.isKinematic = true;
			body.useGravity = false;

			boxCollider = gameObject.AddComponent<BoxCollider>();
			boxCollider.isTrigger = true;
			boxCollider.size = new Vector3(880, 250, 1);
			boxCollider.center = new Vector3(0, -40, 0);

			GameObject lineTransform = new GameObject("Clothing Line");
			lineTransform.transform.parent = transform;
			lineTransform.transform.localScale = new Vector3(700, 1, 1);
			lineTransform.transform.localPosition = Vector3.zero;
			lineTransform.AddComponent<SpriteRenderer>().sprite = ClothingCombinations.ManAtlas.GetSprite("line");

			GameObject containerObj = new GameObject("Container");
			clothingContainer = containerObj.transform;
			clothingContainer.parent = transform;
			clothingContainer.localPosition = Vector3.zero;

			leftSideStarting = -(Game.width / 2) + (Game.itemSpacing / 2);
		}

		void Start()
		{
			// Only these three types fill lineTackles, which Scroll reads on every call.
			switch(type)
			{
				case ClothingType.Shirt:
				lineTackles = Object.FindObjectsOfType<ShirtsLineTackle>();
				break;
				case ClothingType.Pants:
				lineTackles = Object.FindObjectsOfType<PantsLineTackle>();
				break;
				case ClothingType.Socks:
				lineTackles = Object.FindObjectsOfType<SocksLineTackle>();
				break;
			}

			int middle = Mathf.FloorToInt((float)numberOfColumns / 2);
			for (int i = 0; i < numberOfColumns; i++)
			{
				GameObject obj = new GameObject("Clothing Bucket " + i);
				obj.transform.parent = clothingContainer;
				int offset = (middle - i) * -1;
				obj.transform.localPosition = new Vector3(Game.itemSpacing * offset, 0, 0);
				ClothingBucket bucket = obj.AddComponent<ClothingBucket>();
				// With modulus 2 and no inversion, even indexes are active: i 0 gives !(true ==
				// false) = true, i 1 gives !(false == false) = false; inversion flips the set.
				bucket.Active = !(((i % spacingModulas) == 0) == inverseSpacing);
				clothingBuckets.AddLast(bucket);
			}

			// Start the line off with some clothing
			for(int i = 0; i < 8; ++i)
			{
				AddClothing(true);
			}

			// Refills off-screen buckets every 0.1 s for the life of the component.
			StartCoroutine("ReoccuringClothingCheck");
		}

		void OnEnable()
		{
		}


		void OnDisable()
		{
		}

		public void OnPan(PropGestureRecognizer gestureRecognizer)
		{
			if(gestureRecognizer == null || gestureRecognizer.state == PropGestureRecognizerState.Ended || gestureRecognizer.state == PropGestureRecognizerState.Failed || gestureRecognizer.state == PropGestureRecognizerState.Cancelled)
			{
				totalTranslation = Game.Instance.panGestureRecognizer.translation;
				Declerate();
			}
			else
			{
				if(gestureRecognizer.state != PropGestureRecognizerState.Began && gestureRecognizer.state != PropGestureRecognizerState.Changed) return;
				if(floatAnimator != null && floatAnimator.AnimationControl != null)
				{
					floatAnimator.AnimationControl.Stop();
				}

				float accel = 2f;
				float panSpeed = Game.PanMultiplier;

				// Weighted average of the previous velocity and the new delta: velocity.x 30 and
				// delta 60 give (60 + 60) / 3 = 40.
				velocity = ((accel * velocity) + Game.Instance.panGestureRecognizer.deltaTranslation) / 3f;
				Scroll(Game.Instance.panGestureRecognizer.deltaTranslation.x * panSpeed);
			}
		}

		private void Declerate()
		{
			if(floatAnimator != null && floatAnimator.AnimationControl != null)
			{
				floatAnimator.AnimationControl.Stop();
			}

			Vector2 tempVelocity = velocity;
			float totalDelta = 0;
			deltaPosition = 0;
			float duration = 0;

			// Simulates the fling in 0.033 s steps, keeping a quarter of the speed each step:
			// velocity.x 40 gives 10, 2.5, 0.625, so totalDelta 13.125 over 0.099 s, doubled to
			// 0.198 s below.
			while (Mathf.Abs(tempVelocity.x) > 1f)
			{
				tempVelocity *= 1.0f - _decelerationRate;
				totalDelta += tempVelocity.x;
				duration += 0.033f;
			}

			float startValue = clothingBuckets.First.Value.transform.localPosition.x;
			float endValue = startValue + totalDelta;

			// Below 1 no step runs, so the animator holds one value for 8 s and scrolls by zero.
			if(Mathf.Abs(velocity.x) < 1f) duration = 4;

			previousFloatValue = startValue;
			if(floatAnimator == null) floatAnimator = gameObject.AddComponent<PropFloatAnimator>();

			floatAnimator.start = startValue;
			floatAnimator.end = endValue;
			floatAnimator.AnimationControl.duration = duration * 2;
			floatAnimator.AnimationControl.EaseType = PropEasingEquations.EaseType.easeOutCirc;
			floatAnimator.animatorDidUpdate = FloatAnimatorDidUpdate;
			floatAnimator.animatorDidComplete = FloatAnimatorDidComplete;
			floatAnimator.AnimationControl.Play();
		}

		void FloatAnimatorDidUpdate (PropAnimator animator)
		{
			// Passing only the change since the last value keeps the total scrolled equal to end
			// minus start.
			Scroll(floatAnimator.current - previousFloatValue);
			previousFloatValue = floatAnimator.current;
		}

		void FloatAnimatorDidComplete (PropAnimator animator)
		{
			Scroll(floatAnimator.end - previousFloatValue);
		}

		private void Scroll(float movementDelta)
		{
			if(movedLine != null) movedLine(this, System.EventArgs.Empty);
			clothesCount = 0;

			deltaPosition += movementDelta;

			float deltas = 0;
			// With snapping, movement builds up until it reaches one spacing, then exactly one
			// spacing is applied and the rest discarded: with spacing 100, moves of 40, 40, 30
			// give 0, 0, then 100.
			if(Game.Snapping && Mathf.Abs(deltaPosition) >= Game.itemSpacing)
			{
				// While dragging, snap to closest item spacing (delta) / snapping
				if(deltaPosition > 0) deltas = Game.itemSpacing;
				else deltas = -Game.itemSpacing;
				deltaPosition = 0;
			}
			else if(!Game.Snapping)
			{
				deltas = movementDelta;
			}

			// Runs even for 0, so a zero step sets the tackles' animation speed to 0.
			for(int i = 0; i < lineTackles.Length; ++i) lineTackles[i].Move(deltas);

				if(deltas != 0) Game.SoundManager.SFXClothesLine.Play();

			bool right = true;
			if(deltas == 0) return;
			if(deltas < 0) right = false;

			LoopedListNode<ClothingBucket> node;
			if(right)
				node = clothingBuckets.First;
			else
				node = clothingBuckets.Last;

			LoopedListNode<ClothingBucket> begin = node;
			// Tilt in degrees follows the step, capped at 45: a step of 10 tilts -10, a step of
			// 100 tilts -45.
			float amt = Mathf.Clamp(deltas, -45, 45);
			// Walks the whole loop once from the end in the travel direction, shifting every
			// bucket and counting those holding clothes.
			do
			{
				Vector3 pos = node.Value.transform.localPosition;
				pos.x += deltas;
				node.Value.transform.localPosition = pos;
				node.Value.transform.localRotation = Quaternion.Euler(0, 0, -amt);
				if(node.Value.clothes != null) clothesCount++;
				if(right) node = node.Next;
				else node = node.Previous;
			} while (node != begin);

			// If changing direction, check to see if node is to far off screen
			if(!right)
			{
				if(clothingBuckets.First.Value.transform.position.x < minX - Game.itemSpacing * 2)
				{
					// Each bucket past the left limit goes one spacing right of the node before
					// First, and First advances, so the leftmost bucket moves to the right end.
					while(clothingBuckets.First.Value.transform.position.x < minX - Game.itemSpacing * 2)
					{
						clothingBuckets.First.Value.transform.localPosition = clothingBuckets.First.Previous.Value.transform.localPosition + Vector3.right * Game.itemSpacing;
						clothingBuckets.First = clothingBuckets.First.Next;
					}
				}
			}
			else
			{	
				if(clothingBuckets.Last.Value.transform.position.x > maxX + Game.itemSpacing * 2)
				{
					while(clothingBuckets.Last.Value.transform.position.x > maxX + Game.itemSpacing * 2)
					{
						// The rightmost bucket is placed one spacing left of First and becomes the
						// new First; the loop then rechecks whatever Last is.
						clothingBuckets.Last.Value.transform.localPosition = clothingBuckets.First.Value.transform.localPosition + Vector3.left * Game.itemSpacing;
						clothingBuckets.First = clothingBuckets.Last;
					}
				}

			}
		}

		public void AddClothing()
		{
			AddClothing(false);
		}

		IEnumerator ReoccuringClothingCheck()
		{
			while(true)
			{
				yield return new WaitForSeconds(0.1f);
				AddClothing();
			}
		}

		public void AddClothing(bool ignoreVisiblity)
		{			
			List<ClothingBucket> empty = new List<ClothingBucket>();

			LoopedListNode<ClothingBucket> node = clothingBuckets.First;
			LoopedListNode<ClothingBucket> begin = node;
			bool hasSpecial = false;
			do 
			{
				// Unless ignored, only buckets at or beyond minX or maxX by local x qualify, so
				// new clothes appear off screen.
				if(ignoreVisiblity || !(node.Value.transform.localPosition.x > minX && node.Value.transform.localPosition.x < maxX))
				{
					if(node.Value.clothes == null && node.Value.Active)
						empty.Add(node.Value);
				}

				if(!hasSpecial && node.Value.clothes != null && node.Value.Active)
				{
					switch(type)
					{
						case ClothingType.Shirt:
						hasSpecial = node.Value.clothes.ClothingInfo.ShirtStyle == ClothingCombinations.ShirtStyle.Special;
						break;
						case ClothingType.Pants:
						hasSpecial = node.Value.clothes.ClothingInfo.PantsStyle == ClothingCombinations.PantsStyle.Special;
						break;
						case ClothingType.Socks:
						hasSpecial = node.Value.clothes.ClothingInfo.SocksStyle == ClothingCombinations.SocksStyle.Special;
						break;
					}
				}

				node = node.Next;
			} while (node != begin);
			if(empty.Count == 0) return;

			int i = UnityEngine.Random.Range(0, empty.Count);

			ClothingInfo info = null;
			// Too many specials in a row
			if(!hasSpecial)
			{
				// Weights 0.2 and 0.8 are passed to Spin; a result of 0 picks a special, otherwise
				// a regular item follows.
				float[] chances = new float[2];
				float specialChance = 0;
				switch(type)
				{
					case ClothingType.Shirt:
					specialChance = 0.2f;
					chances[0] = specialChance;
					chances[1] = 1 - specialChance;
					if(0 == PropRoulette.Spin(chances))
						info = ClothingInfo.GetSpecialShirt();
					break;
					case ClothingType.Pants:
					specialChance = 0.2f;
					chances[0] = specialChance;
					chances[1] = 1 - specialChance;
					if(0 == PropRoulette.Spin(chances))
						info = ClothingInfo.GetSpecialPants();
					break;
					case ClothingType.Socks:
					specialChance = 0.2f;
					chances[0] = specialChance;
					chances[1] = 1 - specialChance;
					if(0 == PropRoulette.Spin(chances))
						info = ClothingInfo.GetSpecialSocks();
					break;
				}

			}

			if(info == null)
			{
				switch(type)
				{
					case ClothingType.Shirt:
					info = ClothingInfo.RandomShirt();
					break;
					case ClothingType.Pants:
					info = ClothingInfo.RandomPants();
					break;
					case ClothingType.Socks:
					info = ClothingInfo.RandomSocks();
					break;
				}
			}

			// Any other type, or a null from the random getter, leaves the bucket empty.
			if(info == null) return;

			empty[i].clothes = Clothes.Create(type, info, empty[i].transform);
			empty[i].clothes.transform.localPosition = Vector3.zero;
			empty[i].clothes.transform.localRotation = Quaternion.identity;
		}
	}
}
