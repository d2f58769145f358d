/*
 * Maps names to Unity layer indices; a mask is 1 << value, so Clothes gives 1024.
 */
using UnityEngine;

public enum Layers {
	Default = 0,
	TransparentFX = 1,
	IgnoreRaycast = 2,
	Water = 3,
	Character = 8,
	Sidewalk = 9,
	Clothes = 10,
	Lines = 11,
	GUI = 12,
	ClothesShirt = 13,
	ClothesPants = 14,
	ClothesSocks = 15,
	CharacterChest = 16,
	CharacterLegs = 17,
	CharacterFeet = 18,
}
