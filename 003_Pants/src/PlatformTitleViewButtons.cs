/*
 * Holds one button layout's start and sound buttons, which TitleView reads through currentButtons.
 */
using UnityEngine;

public class PlatformTitleViewButtons : MonoBehaviour
{
    public GameObject      startButton        = null;
    public SpriteRenderer  soundButton        = null;
}
