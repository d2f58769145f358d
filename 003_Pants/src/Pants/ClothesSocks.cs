/*
 * Socks pickup: Awake builds the renderer, a kinematic Rigidbody2D and a thin trigger box. The
 * ClothingInfo setter tints the outline and picks atlas sprites from the socks style and pattern,
 * the same way as pants and shirts.
 */
using UnityEngine;
using System;
using Common;

namespace Pants
{
    public class ClothesSocks : Clothes
    {
        protected override void Awake()
        {
            clothingType = ClothingType.Socks;
            // Preset before base.Awake, so the SpriteTexture setter treats this name as already
            // shown.
            spriteTexture = "ShoesGreyscaleLight";
            base.Awake();            
            spriteRenderer.transform.localPosition = new Vector3(0, 0, -1);
            Rigidbody2D rigidbody2D = gameObject.AddComponent<Rigidbody2D>();
            rigidbody2D.isKinematic = true;
            BoxCollider2D boxCollider = gameObject.AddComponent<BoxCollider2D>();
            boxCollider.isTrigger = true;
            // The box is 60 by 16, offset 8 down, a thin strip below the origin.
            boxCollider.size = new Vector2(60, 16);
            boxCollider.center = new Vector3(0, -8);
            gameObject.layer = 14;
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
                // The tint comes from OutfitColors, indexed by the SocksColor value.
                Color = ClothingCombinations.OutfitColors[(int)clothingInfo.SocksColor];
                if (clothingInfo.SocksStyle == ClothingCombinations.SocksStyle.Special)
                {
                    // A special style uses one sprite whose name carries the pattern, for example
                    // special_feet_<pattern>@line.
                    SpriteTexture = string.Format("{0}_{1}_{2}@line", clothingInfo.SocksStyle.ToString().ToLower(),"feet", clothingInfo.SocksPattern.ToString().ToLower());
                }
                else
                {
                    SpriteTexture = string.Format("{0}_{1}_base@line", clothingInfo.SocksStyle.ToString().ToLower(), "feet");

                    if (clothingInfo.SocksPattern != ClothingCombinations.SocksPattern.Base)
                    {
                        // Unlike shirts and pants, the socks overlay gets no tint and keeps the
                        // renderer's default white.
                        SpriteRenderer spriteRenderer = gameObject.AddChildComponent<SpriteRenderer>("Pattern");
                        string spriteName = string.Format("{0}_{1}_{2}@line",clothingInfo.SocksStyle.ToString().ToLower(), "feet", clothingInfo.SocksPattern.ToString().ToLower());
                        spriteRenderer.sprite = ClothingCombinations.ManAtlas.GetSprite(spriteName);
                        spriteRenderer.transform.localPosition = new Vector3(0, 0, -5);
                    }
                }
            }
        }
    }
}
