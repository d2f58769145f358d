namespace Essentials
{
	public static class MessageBox
	{
		private static System.Action<int> OnMessageBoxShowResult;

		public static event System.Action<int> messageBoxShowResult
		{
			add
			{
				System.Action<int> action = OnMessageBoxShowResult;
				System.Action<int> action2;
				do
				{
					action2 = action;
					System.Action<int> value2 = (System.Action<int>)System.Delegate.Combine(action2, value);
					// Publish the combined list only if no other thread changed the field since it
					// was read; otherwise retry with the newer list, so concurrent subscribers are
					// never lost.
					action = System.Threading.Interlocked.CompareExchange(ref OnMessageBoxShowResult, value2, action2);
				}
				while (action != action2);
			}
			remove
			{
				System.Action<int> action = OnMessageBoxShowResult;
				System.Action<int> action2;
				do
				{
					action2 = action;
					System.Action<int> value2 = (System.Action<int>)System.Delegate.Remove(action2, value);
					action = System.Threading.Interlocked.CompareExchange(ref OnMessageBoxShowResult, value2, action2);
				}
				while (action != action2);
			}
		}

		/// <summary>
		/// Nothing is displayed and the text, caption and showCancel are ignored; listeners always
		/// receive 0.
		/// </summary>
		public static void Show(string messageBoxText, string caption, bool showCancel)
		{
			int result = 0;

			// With no subscribers the call does nothing.
			if (OnMessageBoxShowResult != null)
			{
				OnMessageBoxShowResult(result);
			}
		}
	}
}
