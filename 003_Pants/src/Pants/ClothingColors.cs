/*
 * Clothing colours, None at 0 then four colours; Count equals 5.
 */
using UnityEngine;

namespace Pants
{
    public enum ClothingColors
    {
        None,
        Red,
        Green,
        Yellow,
        Blue,
        Count,
    }
}
