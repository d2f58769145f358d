/*
 * Pants pickup: Awake builds the renderer, a kinematic Rigidbody2D and a trigger box. The
 * ClothingInfo setter tints the outline and picks atlas sprites from the pants style and pattern.
 */
using UnityEngine;
using Common;

namespace Pants
{
    public class ClothesPants : Clothes
    {
        protected override void Awake()
        {
            clothingType = ClothingType.Pants;
            // Preset before base.Awake, so the SpriteTexture setter treats this name as already
            // shown.
            spriteTexture = "PantsGreyscaleLight";
            base.Awake();           
            spriteRenderer.transform.localPosition = new Vector3(0, 0, -1);
            Rigidbody2D rigidbody2D = gameObject.AddComponent<Rigidbody2D>();
            rigidbody2D.isKinematic = true;
            BoxCollider2D boxCollider = gameObject.AddComponent<BoxCollider2D>();
            // The box is 37 wide and 60 tall, offset 30 down, so it spans from the origin
            // downward.
            boxCollider.size = new Vector2(37, 60);
            boxCollider.center = new Vector3(0, -30);
            boxCollider.isTrigger = true;

            gameObject.layer = (int)Layers.ClothesPants;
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
                // The tint comes from OutfitColors, indexed by the PantsColor value.
                Color = ClothingCombinations.OutfitColors[(int)clothingInfo.PantsColor];
                if (clothingInfo.PantsStyle == ClothingCombinations.PantsStyle.Special)
                {
                    // A special style uses one sprite whose name carries the pattern, for example
                    // special_pelvis_<pattern>@line.
                    SpriteTexture = string.Format("{0}_{1}_{2}@line", clothingInfo.PantsStyle.ToString().ToLower(),"pelvis", clothingInfo.PantsPattern.ToString().ToLower());
                }
                else
                {
                    // Other styles use the plain outline, for example short_pelvis_base@line. A
                    // non-base pattern then gets its own Pattern child.
                    SpriteTexture = string.Format("{0}_{1}_base@line", clothingInfo.PantsStyle.ToString().ToLower(), "pelvis");

                    if (clothingInfo.PantsPattern != ClothingCombinations.PantsPattern.Base)
                    {
                        SpriteRenderer spriteRenderer = gameObject.AddChildComponent<SpriteRenderer>("Pattern");
                        string spriteName = string.Format("{0}_{1}_{2}@line",clothingInfo.PantsStyle.ToString().ToLower(), "pelvis", clothingInfo.PantsPattern.ToString().ToLower());
                        spriteRenderer.sprite = ClothingCombinations.ManAtlas.GetSprite(spriteName);
                        spriteRenderer.transform.localPosition = new Vector3(0, 0, -5);
                        // Only VStrip takes the pants tint; every other overlay stays white.
                        if (clothingInfo.PantsPattern == ClothingCombinations.PantsPattern.VStrip)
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
