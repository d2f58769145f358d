/*
 * Declares achievement identifiers, with None at 0 as the sole member.
 */
using UnityEngine;


public enum AchievementsIds
{
    None = 0,
}
