using UnityEngine;

public class PropKeyboardManager: MonoBehaviour
{
	private void Awake()
	{
		InputString = string.Empty;
	}

	private void Update()
	{
		if (ActiveControl == null)
		{
			return;
		}
		
		#if UNITY_EDITOR
		EditorUpdate();
		#else
		DeviceUpdate();
		#endif
	}

	public static IPropKeyboard ActiveControl
	{
		get; set;
	}

	public static TouchScreenKeyboard KeyBoard
	{
		get; set;
	}

	public static string InputString
	{
		get; set;
	}

	public static void SetInputControl(IPropKeyboard control, string text, TouchScreenKeyboardType type)
	{
		SetInputControl(control, text, type, false, false, false, false, string.Empty);
	}

	public static void SetInputControl(IPropKeyboard control, string text, TouchScreenKeyboardType type, bool autoCorrect, bool multiLine, bool secure, bool alert, string placeHolder)
	{
		ActiveControl = control;

		if (control != null)
		{
			InputString = text;

			if (KeyBoard != null)
			{
				KeyBoard.active = false;
			}

#if UNITY_EDITOR
			// No keyboard support in the editor.
#else
			KeyBoard = TouchScreenKeyboard.Open(text, type, autoCorrect, multiLine, secure, alert, placeHolder);
#endif
		}
		else
		{
			InputString = null;
		}
	}

	public static void Close()
	{
		if (KeyBoard != null)
		{
			KeyBoard.active = false;
		}
	}

	private void DeviceUpdate()
	{
		if (KeyBoard.done)
		{
			if (ActiveControl != null)
			{
				ActiveControl.KeyboardInput(KeyBoard.text);
			}

			ActiveControl = null;
			KeyBoard = null;
		}
	}

	private void EditorUpdate()
	{
		bool done = false;
		
		char c;
		string inputString = Input.inputString;
		for (int i = 0; i < inputString.Length; i++)
		{
			c = inputString[i];
			
			if (c == "\b"[0])
			{
				if (InputString.Length != 0)
				{
					InputString = InputString.Substring(0, InputString.Length - 1);
				}
			}
			else
			{
				if ((c == '\n') || (c == '\r'))
				{
					done = true;
					break;
				}
				else
				{
					InputString += c;
				}
			}
		}
		
		if (done)
		{
			if (ActiveControl != null)
			{
				ActiveControl.KeyboardInput(InputString);
			}
			
			ActiveControl = null;
		}
	}
	
}
