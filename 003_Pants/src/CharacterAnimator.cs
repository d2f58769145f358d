/*
 * Builds a layered character from SpriteRenderers and animates it. UpdateSprite turns a
 * ClothingInfo into a style, a pattern and a colour for each body part. UpdateSprites then fills
 * per-frame sprite arrays from the shared atlas, and SetSprites copies the current frame's entries
 * onto the renderers. LateUpdate sets the pace: it steps a two-image blur sequence and, on every
 * second blur step, calls UpdateBodySprites to advance the body frame. In game-over mode the
 * animator also cycles through the collected clothing, changing outfit each time the frame loop
 * wraps to 0. UpdateSprite must fill the sprite arrays before SetSprites indexes them.
 */
using UnityEngine;

/// <summary>
/// CharacterAnimator class animates characters 
/// </summary>

public class CharacterAnimator : MonoBehaviour
{
    /// <summary>
    /// When true, the outfit comes from Game's clothingCollected list and rotates through it,
    /// instead of staying on startingInfo.
    /// </summary>
    public bool gameOverAnimation = false;
    /// <summary>
    /// Position in clothingCollected of the outfit shown in game-over mode. OnEnable shows entry 0
    /// without changing this index, so the first wrap moves to entry 1.
    /// </summary>
    protected int currentClothingIndex = 0;

    //naked
    public string baseStyle = "naked";
    /// <summary>
    /// Pattern name for plain parts. LoadSprite also uses it in both of its fallback lookups.
    /// </summary>
    public string basePattern = "base";

    //Styles we want to load
    private string torsoStyle;
    /// <summary>
    /// Arms and legs copy the torso and pelvis style, unless that garment is Short; then they fall
    /// back to baseStyle and stay bare.
    /// </summary>
    private string armsStyle;
    private string pelvisStyle;
    private string legsStyle;
    private string feetStyle;

    //Pattern we want to load
    private string torsoPattern;
    /// <summary>
    /// Arms and legs copy the torso and pelvis pattern under the same Short rule. Feet take the
    /// socks pattern directly.
    /// </summary>
    private string armsPattern;
    private string pelvisPattern;
    private string legsPattern;
    private string feetPattern;

    //Frame to use
    private int frame = 1;
    /// <summary>
    /// Number of animation frames, and so the length of every sprite array. With frame at 1, atlas
    /// frames 01 to maxFrame fill slots 0 to maxFrame-1.
    /// </summary>
    public int maxFrame = 4;
    /// <summary>
    /// Optional local position for container on each frame. Frames past the end of this array keep
    /// whatever position container already has.
    /// </summary>
    public Vector3[] frameOffsets;

    //Animation to use
    public string anim = "flail";
    //Body part renderers
    public Transform container;
    public SpriteRenderer head;
    public SpriteRenderer torso;
    public SpriteRenderer arms;
    public SpriteRenderer hands;
    public SpriteRenderer pelvis;
    public SpriteRenderer legs;
    public SpriteRenderer feet;

    float bodyUpdateTimer = 0;

    // torso
    public SpriteRenderer torsoPatternRenderer;
    // arms
    public SpriteRenderer armsPatternRenderer;
    // pelvis
    public SpriteRenderer pelvisPatternRenderer;
    // legs
    public SpriteRenderer legsPatternRenderer;
    // socks
    public SpriteRenderer feetPatternRenderer;
    /// <summary>
    /// Overlay that UpdateSprite enables only while no pants are worn. LateUpdate steps it through
    /// the blurs array either way.
    /// </summary>
    public SpriteRenderer blur;

    //Bodypart sprites to choose from
    protected Sprite[] headSprites;
    protected Sprite[] torsoSprites;
    protected Sprite[] armsSprites;
    protected Sprite[] handsSprites;
    protected Sprite[] pelvisSprites;
    protected Sprite[] legsSprites;
    protected Sprite[] feetSprites;

    //pattern sprites to choose from
    protected Sprite[] torsoPatternSprites;
    protected Sprite[] armsPatternSprites;
    protected Sprite[] pelvisPatternSprites;
    protected Sprite[] legsPatternSprites;
    protected Sprite[] feetPatternSprites;

    //current animation frame for general animation and also used for certain animations
    protected int currentFrame;
    /// <summary>
    /// Starts at -1 so the first blur step lands on 0 without advancing the body. After that it
    /// runs 0 and 1, and reaching 2 triggers a body step.
    /// </summary>
    protected int currentBlurFrame = -1;

    //Framedelay inbetween frames
    private int framedelay = 2;

    /// <summary>
    /// Holds two images per body frame, indexed currentFrame*2+currentBlurFrame, so it needs at
    /// least 2*maxFrame entries. For example, frame 3 with blur step 1 uses index 7.
    /// </summary>
    public Sprite[] blurs;

    float blurUpdateDelay = 0;
    float blurUpdateTimer = 0;


    /// <summary>
    /// Picks the first outfit, rewinds to frame 0 and shows it. In game-over mode with nothing
    /// collected, it falls back to startingInfo. UpdateSprite already calls SetSprites, so the
    /// later call shows the sprites again after the frame reset.
    /// </summary>
    protected virtual void OnEnable()
    {
        if(gameOverAnimation)
        {
            if (Pants.Game.Instance.clothingCollected != null && Pants.Game.Instance.clothingCollected.Count > 0)
            {
                UpdateSprite(Pants.Game.Instance.clothingCollected[0]);
            }
            else
            {
                UpdateSprite(startingInfo);
            }
        }
        else
        {
            UpdateSprite(startingInfo);
        }
        currentFrame = 0;
        SetSprites();
    }
    
    private void OnDisable()
    {
    }

    // delay count
    int currentDelayFrame = 0;
    /// <summary>
    /// Outfit applied on enable outside game-over mode. In game-over mode it is used only when
    /// nothing has been collected.
    /// </summary>
    public ClothingInfo startingInfo;
    /// <summary>
    /// When true, LateUpdate keeps stepping even while Game.Paused is set.
    /// </summary>
    public bool allowAnimationWhenPaused = false;

    /// <summary>
    /// Pause stops the animation only when a Game instance exists. With framedelay 2, the blur
    /// advances every second call and the body every second blur step. Once running, the body
    /// therefore changes every 4 calls; the first change takes 6 calls because the blur counter
    /// starts at -1.
    /// </summary>
    private void LateUpdate()
    {
        if(Pants.Game.Instance != null && Pants.Game.Paused && !allowAnimationWhenPaused)
        {
            return;
        }

        currentDelayFrame++;
        if (currentDelayFrame >= framedelay)
        {
            currentDelayFrame = 0;
            currentBlurFrame++;
            if (currentBlurFrame >= 2)
            {
                UpdateBodySprites();
                currentBlurFrame = 0;
            }

            // Set after any body step, so the blur index already uses the new currentFrame.
            blur.sprite = blurs[currentFrame*2+ currentBlurFrame];
        }
    }

    //update body sprites of the character based on the equipped clothes
    protected virtual void UpdateBodySprites()
    {
        // Advances and wraps the frame index. With maxFrame 4, the sequence from 0 is 1, 2, 3, 0.
        currentFrame++;
        if (currentFrame >= maxFrame)
        {
            currentFrame = 0;
        }

        // The outfit changes only on the wrap to frame 0, so each collected item plays one full
        // loop. With three items, the index goes 1, 2, 0, 1.
        if (gameOverAnimation && currentFrame == 0)
        {
            currentClothingIndex++;
            if (Pants.Game.Instance.clothingCollected != null && currentClothingIndex >= Pants.Game.Instance.clothingCollected.Count)
            {
                currentClothingIndex = 0;
            }
            if (Pants.Game.Instance.clothingCollected != null && Pants.Game.Instance.clothingCollected.Count > 0)
            {
                UpdateSprite(Pants.Game.Instance.clothingCollected[currentClothingIndex]);
            }
        }
        SetSprites();
        return;
    }
    /// <summary>
    /// Copies the current frame from the cached arrays onto each renderer. The clamp covers callers
    /// that set currentFrame directly. Pattern renderers go through UpdatePattern, so a null slot
    /// hides the overlay instead of leaving the previous sprite shown.
    /// </summary>
    protected void SetSprites()
    {
        if (frameOffsets.Length > currentFrame)
        {
            container.localPosition = frameOffsets[currentFrame];
        }

        if (currentFrame >= maxFrame)
        {
            currentFrame = 0;
        }

        //set next frame sprites from the sprite array
        head.sprite = headSprites[currentFrame];
        torso.sprite = torsoSprites[currentFrame];
        arms.sprite = armsSprites[currentFrame];
        hands.sprite = handsSprites[currentFrame];
        pelvis.sprite = pelvisSprites[currentFrame];
        legs.sprite = legsSprites[currentFrame];
        feet.sprite = feetSprites[currentFrame];
        UpdatePattern(torsoPatternRenderer, torsoPatternSprites[currentFrame]);
        UpdatePattern(armsPatternRenderer, armsPatternSprites[currentFrame]);
        UpdatePattern(pelvisPatternRenderer, pelvisPatternSprites[currentFrame]);
        UpdatePattern(legsPatternRenderer, legsPatternSprites[currentFrame]);
        UpdatePattern(feetPatternRenderer, feetPatternSprites[currentFrame]);
    }

    void UpdatePattern(SpriteRenderer rend, Sprite sprite)
    {
        if (sprite != null)
        {
            rend.sprite = sprite;
            rend.enabled = true;
        }
        else
        {
            rend.enabled = false;
        }
    }

    //change the sprite arrays to show the appropriate sprites
    public void UpdateSprite(ClothingInfo clothingInfo)
    {
        // A null outfit leaves the current arrays and colours untouched.
        if (clothingInfo == null)
        {
            return;
        }
        //Torso
        if (clothingInfo.ShirtStyle != ClothingCombinations.ShirtStyle.Base)
        {
            // A style name is the enum name in lower case, matching the atlas names built in
            // LoadSprite; for example, Short becomes "short".
            torsoStyle = clothingInfo.ShirtStyle.ToString().ToLower();
            if (clothingInfo.ShirtStyle != ClothingCombinations.ShirtStyle.Short)
            {
                armsStyle = torsoStyle;
            }
            else
            {
                armsStyle = baseStyle;
            }
        }
        else
        {
            torsoStyle = baseStyle;
            armsStyle = baseStyle;
        }
        // White means untinted: all four renderers are reset to white. Any other value tints from
        // OutfitColors, indexed by the enum value. Short sleeves keep white bare arms. Only the
        // VStrip pattern takes the shirt colour; every other pattern stays white.
        if (clothingInfo.ShirtColor != ClothingCombinations.ShirtColor.White)
        {
            torso.color = ClothingCombinations.OutfitColors[(int)clothingInfo.ShirtColor];
            if (clothingInfo.ShirtStyle != ClothingCombinations.ShirtStyle.Short)
            {
                arms.color = torso.color;
            }
            else
            {
                arms.color = Color.white;
            }
            if (clothingInfo.ShirtPattern == ClothingCombinations.ShirtPattern.VStrip)
            {
                torsoPatternRenderer.color = torso.color;
            }
            else
            {
                torsoPatternRenderer.color = Color.white;
            }

            // The arm overlay always matches the arm tint, so on a short shirt it stays white.
            armsPatternRenderer.color = arms.color;

        }
        else
        {
            torso.color = Color.white;
            arms.color = Color.white;
            armsPatternRenderer.color = Color.white;
            torsoPatternRenderer.color = Color.white;
        }

        if (clothingInfo.ShirtPattern != ClothingCombinations.ShirtPattern.Base)
        {
            torsoPattern = clothingInfo.ShirtPattern.ToString().ToLower();
            if (clothingInfo.ShirtStyle != ClothingCombinations.ShirtStyle.Short)
            {
                armsPattern = torsoPattern;
            }
            else
            {
                armsPattern = basePattern;
            }
        }
        else
        {
            torsoPattern = basePattern;
            armsPattern = basePattern;
        }
        //Pelvis
        if (clothingInfo.PantsStyle != ClothingCombinations.PantsStyle.Base)
        {
            pelvisStyle = clothingInfo.PantsStyle.ToString().ToLower();
            // The blur overlay is disabled while any pants are worn and enabled when the pelvis is
            // bare.
            blur.enabled = false;
            if (clothingInfo.PantsStyle != ClothingCombinations.PantsStyle.Short)
            {
                legsStyle = pelvisStyle;
            }
            else
            {
                legsStyle = baseStyle;
            }
        }
        else
        {
            blur.enabled = true;
            pelvisStyle = baseStyle;
            legsStyle = baseStyle;
        }
        // Follows the same tint rules as the shirt, applied to the pelvis and legs.
        if (clothingInfo.PantsColor != ClothingCombinations.PantsColor.White)
        {
            pelvis.color = ClothingCombinations.OutfitColors[(int)clothingInfo.PantsColor];
            if (clothingInfo.PantsStyle != ClothingCombinations.PantsStyle.Short)
            {
                legs.color = pelvis.color;
            }
            else
            {
                legs.color = Color.white;
            }
            if (clothingInfo.PantsPattern == ClothingCombinations.PantsPattern.VStrip)
            {
                pelvisPatternRenderer.color = pelvis.color;
            }
            else
            {
                pelvisPatternRenderer.color = Color.white;
            }

            legsPatternRenderer.color = legs.color;

        }
        else
        {
            pelvis.color = Color.white;
            legs.color = Color.white;
            pelvisPatternRenderer.color = Color.white;
            legsPatternRenderer.color = Color.white;
        }


        if (clothingInfo.PantsPattern != ClothingCombinations.PantsPattern.Base)
        {
            pelvisPattern = clothingInfo.PantsPattern.ToString().ToLower();
            if (clothingInfo.PantsStyle != ClothingCombinations.PantsStyle.Short)
            {
                legsPattern = pelvisPattern;
            }
            else
            {
                legsPattern = basePattern;
            }
        }
        else
        {
            pelvisPattern = basePattern;
            legsPattern = basePattern;
        }

        //Feet
        if (clothingInfo.SocksStyle != ClothingCombinations.SocksStyle.Base)
        {
            feetStyle = clothingInfo.SocksStyle.ToString().ToLower();
        }
        else
        {
            feetStyle = baseStyle;
        }
        if (clothingInfo.SocksColor != ClothingCombinations.SocksColor.White)
        {
            feet.color = ClothingCombinations.OutfitColors[(int)clothingInfo.SocksColor];
        }
        else
        {
            feet.color = Color.white;
        }
        // The socks overlay always shares the feet tint, unlike shirt and pants, where only VStrip
        // does.
        feetPatternRenderer.color = feet.color;
        if (clothingInfo.SocksPattern != ClothingCombinations.SocksPattern.Base)
        {
            feetPattern = clothingInfo.SocksPattern.ToString().ToLower();
        }
        else
        {
            feetPattern = basePattern;
        }
        //load new sprite array's
        UpdateSprites();
        // The arrays were just rebuilt, so the new outfit shows at once instead of at the next
        // body step.
        SetSprites();
    }

    //load the sprites from the atlasses into arrays so we can easily access it when animating
    protected void UpdateSprites()
    {
        // New arrays are made on each call, so any slot not filled below stays null. Pattern slots
        // for "special" styles are left null, and UpdatePattern turns that into a hidden overlay.
        headSprites = new Sprite[maxFrame];
        torsoSprites = new Sprite[maxFrame];
        armsSprites = new Sprite[maxFrame];
        handsSprites = new Sprite[maxFrame];
        pelvisSprites = new Sprite[maxFrame];
        legsSprites = new Sprite[maxFrame];
        feetSprites = new Sprite[maxFrame];

        torsoPatternSprites = new Sprite[maxFrame];
        armsPatternSprites = new Sprite[maxFrame];
        pelvisPatternSprites = new Sprite[maxFrame];
        legsPatternSprites = new Sprite[maxFrame];
        feetPatternSprites = new Sprite[maxFrame];

        int i = 0;

        // Atlas frames are 1-based and array slots are 0-based. With frame 1 and maxFrame 4, atlas
        // frames 01 to 04 land in slots 0 to 3.
        for (int a = frame; a<=maxFrame; a++)
        {
            //head
            headSprites[i] = LoadSprite("head", baseStyle, basePattern, anim, a);
            //torso
            torsoSprites[i] = LoadSprite("torso", torsoStyle, torsoPattern, anim, a);

            //arms
            armsSprites[i] = LoadSprite("arms", armsStyle, armsPattern, anim, a);

            //hands
            handsSprites[i] = LoadSprite("hands", baseStyle, basePattern, anim, a);

            //pelvis
            pelvisSprites[i] = LoadSprite("pelvis", pelvisStyle, pelvisPattern, anim, a);

            //legs
            legsSprites[i] = LoadSprite("legs", legsStyle, legsPattern, anim, a);

            //feet
            feetSprites[i] = LoadSprite("feet", feetStyle, feetPattern, anim, a);

            //we can load the torso's pattern sprite separately 
            if (torsoStyle != "special")
            {
                // A "special" style skips this step, so its pattern shows only through the
                // pattern-bearing name that LoadSprite looked up.
                torsoPatternSprites[i] = LoadPatternSprite("torso", torsoPattern, anim,  a);
            }

            //we can load the arms' pattern sprite separately 
            if (armsStyle != "special")
            {
                armsPatternSprites[i] = LoadPatternSprite("arms", armsPattern, anim, a);
            }
            //we can load the pelvis' pattern sprite separately 
            if (pelvisStyle != "special")
            {
                pelvisPatternSprites[i] = LoadPatternSprite("pelvis", pelvisPattern, anim, a);
            }

            //we can load the legs' pattern sprite separately 
            if (legsStyle != "special")
            {
                legsPatternSprites[i] = LoadPatternSprite("legs", legsPattern, anim, a);
            }

            //we can load the feet' pattern sprite separately 
            if (feetStyle != "special")
            {
                feetPatternSprites[i] = LoadPatternSprite("feet", feetPattern, anim,  a);
            }
            i++;
        }
    }

    //load the sprite from the atlas
    protected Sprite LoadSprite(string bodypart, string style, string pattern, string anim, int frame)
    {
        // The name format is style_bodypart_pattern@anim_frame, with a two-digit frame, for
        // example "naked_torso_base@flail_01". A miss falls back to basePattern in the same style,
        // then to baseStyle with basePattern. If all three miss, the result is null.
        Sprite sprite = ClothingCombinations.ManAtlas.GetSprite(string.Format("{0}_{1}_{2}@{3}_{4:00}", style, bodypart, pattern,anim,frame));

        if(sprite == null)
        {
            sprite = ClothingCombinations.ManAtlas.GetSprite(string.Format("{0}_{1}_{2}@{3}_{4:00}", style, bodypart, basePattern,anim, frame));
        }

        if(sprite == null)
        {
            sprite = ClothingCombinations.ManAtlas.GetSprite(string.Format("{0}_{1}_{2}@{3}_{4:00}", baseStyle, bodypart, basePattern,anim, frame));
        }
        return sprite;
    }
    //load the sprite from the atlas
    protected Sprite LoadPatternSprite(string bodypart, string pattern, string anim, int frame)
    {

        // Plain parts have no overlay, so this returns null and UpdatePattern hides the renderer.
        if (pattern == string.Empty || pattern == "base")
        {
            return null;
        }

        // Overlay names leave out the style, for example torso_vstrip@flail_02, so one overlay
        // serves every style of that part.
        Sprite sprite = ClothingCombinations.ManAtlas.GetSprite(string.Format("{0}_{1}@{2}_{3:00}",bodypart, pattern,anim, frame));
        return sprite;
    }
}
