/*
 * Base for clothing pickups that a Character collects by touching them. Create builds a GameObject
 * under a parent, adds the subclass matching the type, and then assigns the ClothingInfo. Each
 * subclass setter picks the tint and the atlas sprites. On a trigger hit, the code looks for the
 * Character on the collider, its parent and its grandparent. The pickup destroys itself only when
 * AddClothes accepts it.
 */
using UnityEngine;
using Common;
using Pants;

namespace Pants
{
    public enum ClothingType
    {
        Pants,
        Shirt,
        Socks,
    }

    public abstract class Clothes : MonoBehaviour
    {
        public SpriteRenderer spriteRenderer;
        public ClothingType clothingType;

        [SerializeField]
        protected ClothingInfo clothingInfo;

        /// <summary>
        /// Subclasses preset this field in Awake, going around the setter. A later assignment of
        /// the same name therefore does not reload the sprite.
        /// </summary>
        protected string spriteTexture = string.Empty;

        protected string SpriteTexture
        {
            get
            {
                return spriteTexture;
            }
            set
            {
                // Skips the atlas lookup when the name has not changed.
                if (spriteTexture == value)
                {
                    return;
                }

                spriteTexture = value;
                spriteRenderer.sprite = ClothingCombinations.ManAtlas.GetSprite(spriteTexture);
            }
        }
        public Color Color
        {
            get
            {
                return spriteRenderer.color;
            }
            set
            {
                spriteRenderer.color = value;
            }
        }

        public virtual ClothingInfo ClothingInfo
        {
            get
            {
                return clothingInfo;
            }
            set
            {
                clothingInfo = value;
            }
        }        

        public static Clothes Create(ClothingType type, ClothingInfo info, Transform parent)
        {
            GameObject gameObject = new GameObject("Clothes");
            gameObject.transform.parent = parent;
            gameObject.transform.localPosition = Vector3.zero;
            // The subclass Awake, which AddComponent runs on an active object, sets its own layer
            // afterwards.
            gameObject.layer = (int)Layers.Clothes;

            Clothes clothes;

            switch (type)
            {
                case ClothingType.Pants:
                    clothes = gameObject.AddComponent<ClothesPants>();
                    break;
                case ClothingType.Shirt:
                    clothes = gameObject.AddComponent<ClothesShirts>();
                    break;
                // Any type other than Pants or Shirt produces socks.
                default:
                    clothes = gameObject.AddComponent<ClothesSocks>();
                    break;
            }

            // Assigned after AddComponent so the subclass setter can use the renderer created in
            // Awake.
            clothes.ClothingInfo = info;
            return clothes;
        }

        protected virtual void Awake()
        {
            spriteRenderer = gameObject.AddChildComponent<SpriteRenderer>("Sprite Renderer");            
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            Character character = other.gameObject.GetComponent<Character>();
            // The collider that touched the pickup may sit up to two levels below the Character
            // component.
            if (character == null && other.transform.parent != null)
            {
                character = other.transform.parent.GetComponent<Character>();
            }
            if (character == null && other.transform.parent != null && other.transform.parent.parent != null)
            {
                character = other.transform.parent.parent.GetComponent<Character>();
            }
            if (character != null)
            {
                // A refused pickup stays where it is.
                if (character.AddClothes(clothingType, this))
                {
                    Destroy(gameObject);
                }
            }           
        }
    }
    
}
