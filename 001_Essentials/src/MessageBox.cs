/*
 * Show reports result 0 through messageBoxShowResult, whatever text, caption or cancel flag it
 * gets.
 */
namespace Essentials
{
	public static class MessageBox
	{
		public static event System.Action<int> messageBoxShowResult;

		public static void Show(string messageBoxText, string caption, bool showCancel)
		{
			// Nothing is raised when no handler is subscribed.
			if (messageBoxShowResult != null)
			{
				messageBoxShowResult(0);
			}
		}
	}
}
