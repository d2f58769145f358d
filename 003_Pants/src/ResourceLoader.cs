/*
 * Declares a plain class ResourceLoader, not a MonoBehaviour, with no members.
 */
using UnityEngine;

public class ResourceLoader
{
}
