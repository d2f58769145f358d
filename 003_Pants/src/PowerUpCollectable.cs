/*
 * Collect records the power-up type in tracked stats and spawns a lava lamp power-up where the
 * collectable sits. Over one second it moves the lamp to the power-up position and rotates it to
 * zero, then hides the parent cart. Only while the bum's exit speed is below 2 does it also
 * restart the bum at speed 3, play the sound and log the tap.
 */
using UnityEngine;
using Propulsion.Animation;
using Pants;

public class PowerUpCollectable : MonoBehaviour
{
    public TitleScreenBumController bum;
    
    public PowerUpType powerUpType;
    
    void Collect()
    {
        TrackedStats.CollectedPowerUpType = (int)powerUpType;
        TrackedStats.CollectedLavaLamp = 1;
        
        var lavaLamp = Instantiate(Resources.Load("LavaLampPowerUp"),
            transform.position, transform.rotation) as GameObject;

        // go to PowerUpPosition
        var lavaLampT = lavaLamp.transform;
            
        // The lamp keeps the collectable's own z, and only x and y come from the power-up
        // position.
        lavaLampT.MoveTo(new Vector3(Game.PowerUpPosition.x,
            Game.PowerUpPosition.y, transform.position.z), 1f);
            
        var animator = lavaLampT.RotateTo(Vector3.zero, 1f);
        animator.animatorDidComplete = OnAnimationDidComplete;
            
        var cart = transform.parent;
        cart.gameObject.SetActive(false);
        
        if (bum.exitScreenSpeed < 2)
        {
            if (bum.showingCollectable)
            {
                // The bum is sent to x 550 only if it was showing the collectable.
                bum.Destination = new Vector3(550,0,0);
            }
            bum.showingCollectable = false;
            
            bum.SetSpeed(3);
            bum.IsRunning = true;

            Game.SoundManager.SFXGetPowerUp.Play();
                            
            PropAnalyticsManager.LogEvent("mm_TapCart_LavaLamp");
        }
    }
    
    void OnAnimationDidComplete(PropAnimator animator)
    {
        // When the rotation finishes, the full power-up position, including its z, is set as the
        // local position.
        animator.transform.localPosition = Game.PowerUpPosition;
    }
}
