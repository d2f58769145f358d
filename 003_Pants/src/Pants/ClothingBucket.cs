/*
 * Plain data holder that pairs a Clothes pickup with a visibility flag, a spin speed and an active
 * flag.
 */
using UnityEngine;

namespace Pants
{
    public class ClothingBucket : MonoBehaviour
    {
        public Clothes clothes;
        public bool isVisible = false;
        public float rotationVelocity = 0.0f;
        public bool Active;
    }
}
