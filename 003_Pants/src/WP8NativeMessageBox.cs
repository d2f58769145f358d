/*
 * Test screen with one button that shows a native message box and prints which button closed it.
 */
using UnityEngine;
using Essentials;

public class WP8NativeMessageBox : MonoBehaviour
{
    private string results = string.Empty;
    private System.Action<int> showResult;
        
    void Awake()
    {
        // The handler is kept in a field so OnDestroy removes the same delegate; button 1 means Ok
        // and any other value means Cancel.
        MessageBox.messageBoxShowResult += showResult = (int button) => {
            results = button == 1 ? "Button Pressed: Ok" : "Button Pressed: Cancel";
        };
    }

    void OnDestroy()
    {
        // The event is static, so the screen leaves it when destroyed.
        MessageBox.messageBoxShowResult -= showResult;
    }
    
    void OnGUI()
    {
        if (GUILayout.Button("Message Box Message", GUILayout.Height(80), GUILayout.Width(Screen.width)))
        {
            results = "Processing Message Box";
            MessageBox.Show("Message Box", "This is a message box", true);
        }
        
        GUILayout.Label("Status: " + results);
    }
}
