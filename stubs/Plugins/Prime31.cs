// Stand-in for the Prime31 core types the project names: MonoBehaviourGUI (the base of the GUI testers), P31Error and Utils.
using UnityEngine;

namespace Prime31
{
	public class MonoBehaviourGUI : MonoBehaviour
	{
	}

	public class P31Error
	{
		public string message;

		public override string ToString() { return message; }
	}

	public static class Utils
	{
		public static void logObject(object obj) { Debug.Log(obj); }
	}
}
