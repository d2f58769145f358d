/*
 * Holds effect prefab references assigned in the Inspector; it has no behaviour of its own.
 */
using UnityEngine;

public class ParticleManager : MonoBehaviour 
{
	public GameObject prefabBloodSplat       = null;
	public GameObject prefabBloodSplatMidAir = null;
	public GameObject prefabGreenPlus        = null;
	public GameObject prefabClothingCollected1 = null;
	public GameObject prefabClothingCollected2 = null;
	public GameObject prefabClothingCollected3 = null;
}
