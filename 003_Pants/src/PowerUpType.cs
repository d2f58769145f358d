/*
 * Power-up kinds; None is 0 and LavaLamp, the only other, is 1.
 */
using UnityEngine;

public enum PowerUpType
{
    None = 0,
    LavaLamp,
}
