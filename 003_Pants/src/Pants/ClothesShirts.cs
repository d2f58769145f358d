/*
 * Shirt pickup: Awake builds the renderer, a kinematic Rigidbody2D and a trigger box. The
 * ClothingInfo setter tints the outline and picks atlas sprites from the shirt style and pattern.
 * A non-base pattern goes on a separate Pattern child.
 */
using UnityEngine;
using Common;

namespace Pants
{
    public class ClothesShirts : Clothes
    {
        protected override void Awake()
        {
            clothingType = ClothingType.Shirt;
            // Preset before base.Awake, so the SpriteTexture setter treats this name as already
            // shown.
            spriteTexture = "shirtGreyscaleLight";
            base.Awake();                       
            spriteRenderer.transform.localPosition = new Vector3(0, 0, -1);
            Rigidbody2D rigidbody2D = gameObject.AddComponent<Rigidbody2D>();
            rigidbody2D.isKinematic = true;
            BoxCollider2D boxCollider = gameObject.AddComponent<BoxCollider2D>();
            // The box is 60 by 50, offset 25 down, so it hangs below the origin.
            boxCollider.size = new Vector2(60, 50);
            boxCollider.center = new Vector3(0, -25);
            boxCollider.isTrigger = true;
            gameObject.layer = (int)Layers.ClothesShirt;
        }

        public override ClothingInfo ClothingInfo
        {
            get
            {
                return base.ClothingInfo;
            }
            set
            {
                base.ClothingInfo = value;
                // The tint comes from OutfitColors, indexed by the ShirtColor value.
                Color = ClothingCombinations.OutfitColors[(int)clothingInfo.ShirtColor];
                if (clothingInfo.ShirtStyle == ClothingCombinations.ShirtStyle.Special)
                {
                    // A special style uses one sprite whose name carries the pattern, for example
                    // special_torso_<pattern>@line.
                    SpriteTexture = string.Format("{0}_{1}_{2}@line", clothingInfo.ShirtStyle.ToString().ToLower(),"torso", clothingInfo.ShirtPattern.ToString().ToLower());
                }
                else
                {
                    // Other styles use the plain outline, for example short_torso_base@line.
                    SpriteTexture = string.Format("{0}_{1}_base@line", clothingInfo.ShirtStyle.ToString().ToLower(), "torso" );

                    if (clothingInfo.ShirtPattern != ClothingCombinations.ShirtPattern.Base)
                    {
                        SpriteRenderer spriteRenderer = gameObject.AddChildComponent<SpriteRenderer>("Pattern");
                        string spriteName = string.Format("{0}_{1}_{2}@line", clothingInfo.ShirtStyle.ToString().ToLower(), "torso", clothingInfo.ShirtPattern.ToString().ToLower());

                        // Skull and Smiley overlays use a style-free name, torso_skull@line or
                        // torso_smiley@line, so one image covers every shirt style.
                        if(clothingInfo.ShirtPattern == ClothingCombinations.ShirtPattern.Skull || clothingInfo.ShirtPattern == ClothingCombinations.ShirtPattern.Smiley)
                        {
                            spriteName = string.Format("{0}_{1}@line","torso", clothingInfo.ShirtPattern.ToString().ToLower());
                        }

                        spriteRenderer.sprite = ClothingCombinations.ManAtlas.GetSprite(spriteName);
                        spriteRenderer.transform.localPosition = new Vector3(0, 0, -5);
                        // Only VStrip takes the shirt tint; every other overlay stays white.
                        if (clothingInfo.ShirtPattern == ClothingCombinations.ShirtPattern.VStrip)
                        {
                            spriteRenderer.color = Color;
                        }
                        else
                        {
                            spriteRenderer.color = Color.white;
                        }

                    }
                }
            }
        }
    }
}
