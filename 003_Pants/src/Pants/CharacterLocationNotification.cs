/*
 * Shows a marker at the character's x and a fixed height of Game.height/2 - 10. The marker fades
 * in as the character approaches from above and fades out after the character passes below it.
 * Instances come from a pool and go back to it. Create takes one, places it and calls Setup, which
 * must run before Update because it caches the transforms and the starting gap. The marker goes
 * back to the pool when its fade-out ends or when Character raises gameOver.
 */
using UnityEngine;

namespace Pants
{
    public class CharacterLocationNotification : MonoBehaviour
    {
        public Transform _transform;
        public Transform _characterTransform;
        public Character character;

        /// <summary>
        /// Created on first access with the Pixel_Message_Box sprite from Resources, so no renderer
        /// has to be set up in advance.
        /// </summary>
        public SpriteRenderer SpriteRenderer
        {
            get
            {
                if (spriteRenderer == null)
                {
                    spriteRenderer = gameObject.AddComponent<SpriteRenderer>();
                    spriteRenderer.sprite = Resources.Load<Sprite>("Pixel_Message_Box");
                }
                return spriteRenderer;
            }
        }
        protected SpriteRenderer spriteRenderer;

        public static CharacterLocationNotification Create(Character character)
        {
            CharacterLocationNotification notification = Game.CharacterLocationNotifictationPoolManager.Request();
            notification.transform.position = new Vector3(character.transform.position.x, Game.height / 2f -10, -50);
            notification.character = character;
            notification.Setup();
            return notification;
        }

        protected Color color;
        protected float startingDistance;
        

        public void Setup()
        {
            _transform = transform;
            _characterTransform = character.transform;
            color = new Color(1, 1, 1, 0);
            SpriteRenderer.color = color;
            startingDistance = _characterTransform.position.y - _transform.position.y;
        }

        /// <summary>
        /// Subscribed only while enabled, so a disabled pooled instance does not react to gameOver.
        /// </summary>
        private void OnEnable()
        {
            Character.gameOver += OnGameOver;
        }
        private void OnDisable()
        {
            Character.gameOver -= OnGameOver;
        }

        private void OnGameOver(object sender, System.EventArgs args)
        {
            Game.CharacterLocationNotifictationPoolManager.Release(this);
        }

        private void Update()
        {
            if (character != null)
            {               
                // While the character is above the marker, alpha rises from 0 to 1 as the gap
                // shrinks. With startingDistance 200 and a gap of 50, t is 0.25 and alpha is 0.75.
                // Lerp clamps t to the range 0 to 1.
                if (_characterTransform.position.y > _transform.position.y)
                {
                    color.a = Mathf.Lerp(1, 0, (_characterTransform.position.y - _transform.position.y) / startingDistance);                
                }
                else
                {
                    // Below the marker, it fades out over half the starting gap. With
                    // startingDistance 200, a drop of 100 gives alpha 0 and releases the marker.
                    color.a = Mathf.Lerp(1, 0, Mathf.Abs(_characterTransform.position.y - _transform.position.y) / (startingDistance*0.5f));
                    if(color.a == 0)
                    {
                        character = null;
                        Game.CharacterLocationNotifictationPoolManager.Release(this);
                    }
                }
                SpriteRenderer.color = color;
            }
        }        
    }
}
