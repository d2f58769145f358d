using UnityEngine;
using System;

namespace Pants
{
	/// <summary>
	/// A falling figure. Drop starts it falling on the game's scaled clock; passing a clothes line it
	/// takes that line's garment when that part is still bare. A complete outfit that is one of the
	/// combinations scores its points and the figure is saved; one that isn't kills it in mid-air.
	/// A figure that reaches the sidewalk dies there and the round is over.
	/// </summary>
	public class Character : MonoBehaviour
	{
		/// <summary>
		/// A figure died in mid-air, dressed in an outfit that scores nothing.
		/// </summary>
		public static event EventHandler died;

		/// <summary>
		/// A figure reached the sidewalk: the round is over.
		/// </summary>
		public static event EventHandler gameOver;

		public CharacterAnimator characterAnimator;
		public CharacterPointState pointState = CharacterPointState.Death;

		protected ClothingInfo clothingInfo = new ClothingInfo();
		protected float dropSpeed;
		protected bool falling;

		public ClothingInfo ClothingInfo
		{
			get { return clothingInfo; }
		}

		private void Awake()
		{
			if (characterAnimator == null)
			{
				characterAnimator = GetComponentInChildren<CharacterAnimator>();
			}
		}

		private void OnEnable()
		{
			gameOver += OnGameOver;
		}

		private void OnDisable()
		{
			gameOver -= OnGameOver;
		}

		/// <summary>
		/// Starts the fall, bare, at a speed between the section's drop speeds.
		/// </summary>
		public void Drop()
		{
			clothingInfo = new ClothingInfo();
			pointState = CharacterPointState.Death;
			characterAnimator.UpdateSprite(clothingInfo);
			dropSpeed = UnityEngine.Random.Range(Game.Instance.DropSpeedMin, Game.Instance.DropSpeedMax);
			falling = true;
			TrackedStats.CharactersDropped++;
			CharacterLocationNotification.Create(this);
		}

		private void Update()
		{
			if (falling)
			{
				transform.position += Vector3.down * dropSpeed * Game.AdjustedDropSpeedMultiplier * Game.deltaTime;
			}
		}

		/// <summary>
		/// Takes the garment when that part is bare; true when taken.
		/// </summary>
		public bool AddClothes(ClothingType type, Clothes clothes)
		{
			bool worn = type == ClothingType.Shirt ? clothingInfo.HasShirt() : type == ClothingType.Pants ? clothingInfo.HasPants() : clothingInfo.HasSocks();
			if (!falling || worn)
			{
				return false;
			}
			clothingInfo = clothingInfo + clothes.ClothingInfo;
			characterAnimator.UpdateSprite(clothingInfo);
			int parts = (clothingInfo.HasShirt() ? 1 : 0) + (clothingInfo.HasPants() ? 1 : 0) + (clothingInfo.HasSocks() ? 1 : 0);
			SoundManager sounds = Game.SoundManager;
			(parts == 1 ? sounds.SFXCollect_1 : parts == 2 ? sounds.SFXCollect_2 : sounds.SFXCollect_3).Play();
			if (parts == 3)
			{
				Dressed();
			}
			return true;
		}

		/// <summary>
		/// The outfit is complete: it scores and the figure is saved, or it dies in mid-air.
		/// </summary>
		protected void Dressed()
		{
			int points;
			falling = false;
			if (!Game.ClothingCombinations.combinations.TryGetValue(clothingInfo, out points))
			{
				Game.SoundManager.SFXScream.Play();
				Game.MidAirBloodSplat(transform.position);
				if (died != null)
				{
					died(this, EventArgs.Empty);
				}
				Game.CharacterPoolManager.Release(this);
				return;
			}
			bool special = clothingInfo.ShirtStyle == ClothingCombinations.ShirtStyle.Special;
			pointState = special ? CharacterPointState.Special : points > 1 ? CharacterPointState.Two : CharacterPointState.One;
			TrackedStats.RoundScore += points;
			TrackedStats.RoundMatches++;
			TrackedStats.TotalMatches++;
			Game.ScoreNotification(transform.position);
			(special ? Game.SoundManager.SFXSpecialMatch : Game.SoundManager.SFXMatch).Play();
			Game.SoundManager.SFXAah.Play();
			Game.Instance.clothingCollected.Add(new ClothingInfo(clothingInfo));
			Game.CharacterPoolManager.Release(this);
		}

		/// <summary>
		/// The sidewalk: the figure dies and the round ends.
		/// </summary>
		public void Die()
		{
			if (!falling)
			{
				return;
			}
			falling = false;
			if (gameOver != null)
			{
				gameOver(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// At the end of a round every figure goes back to the pool.
		/// </summary>
		private void OnGameOver(object sender, EventArgs args)
		{
			falling = false;
			Game.CharacterPoolManager.Release(this);
		}
	}
}
