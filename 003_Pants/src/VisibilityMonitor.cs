/*
 * A MonoBehaviour whose RequireComponent attribute makes Unity keep a GUITexture on the same
 * object.
 */
using UnityEngine;

[RequireComponent(typeof(GUITexture))]
public class VisibilityMonitor : MonoBehaviour
{

}
