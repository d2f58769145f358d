using UnityEngine;

using Debug = UnityEngine.Debug;

#if UNITY_EDITOR
using UnityEditor;
#endif


public class GameCenterController : MonoBehaviour 
{
    void Awake()
    {
        enabled = false;
    }

    void OnEnable()
    {
    }

    

    public void ReportScore(int score)
    {
    }
}
