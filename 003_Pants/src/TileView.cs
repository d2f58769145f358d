/*
 * Snaps scrolling to whole tiles: when a scroll ends, it predicts where momentum would stop and
 * animates to the nearest tile boundary.
 */
using UnityEngine;

public class TileView : PropScrollArea
{
    public Vector2 tileSize;

    protected override void OnScrollEnded()
    {
        base.OnScrollEnded();

        Vector2 currentOffset = EstimateScrollOffset();

        // Offsets are treated as zero or negative: with tileSize 200, an estimate of -530 rounds
        // 2.65 to 3, giving -600.
        int tilesOffsetX = Mathf.RoundToInt(Mathf.Abs(currentOffset.x) / tileSize.x);
        int tilesOffsetY = Mathf.RoundToInt(Mathf.Abs(currentOffset.y) / tileSize.y);

        float magnitude = (Offset - currentOffset).magnitude;

        Vector3 endOffset = new Vector3(-tilesOffsetX * tileSize.x, -tilesOffsetY * tileSize.y);

        // Near the far edge the estimated x is kept instead of snapping.
        if (Mathf.Abs(currentOffset.x) + Screen.width >= ScrollSize.x)
        {
            endOffset.x = currentOffset.x;
        }

        PropAnimator animator = ScrollToOffset(endOffset);
        // Duration is half the distance in screen widths, at least 0.25 s: 960 px on a 480 px
        // screen takes 1 s.
        animator.AnimationControl.duration = Mathf.Max(magnitude / Screen.width / 2f, 0.25f);
        animator.AnimationControl.EaseType = PropEasingEquations.EaseType.easeOutBack;
    }

    private Vector2 EstimateScrollOffset()
    {
        Vector2 endOffset = Offset;
        Vector2 velocity = new Vector2(_velocity.x, _velocity.y);
        
        float deltaTime = 1f / 30f;

        // Steps at 30 fps. A rate of 3 scales velocity by 0.9 each step, so a velocity of 100
        // falls to 1 after 44 steps.
        while (Mathf.Abs(velocity.x) > 1f || Mathf.Abs(velocity.y) > 1f)
        {
            Vector2 deceleration = velocity * _decelerationRate * deltaTime;
            velocity -= deceleration;
            endOffset += velocity;
        }

        float sizeX = Mathf.Clamp(endOffset.x, _minOffset.x, _maxOffset.x);
        float sizeY = Mathf.Clamp(endOffset.y, _minOffset.y, _maxOffset.y);

        return new Vector2(sizeX, sizeY);
    }
}
