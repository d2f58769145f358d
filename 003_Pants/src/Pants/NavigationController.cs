using UnityEngine;
using System.Collections.Generic;

namespace Pants
{
	/// <summary>
	/// The stack of views; the top one is shown. Showing a view puts it at Center and activates it,
	/// hiding puts it at Left and deactivates it, so the views' OnEnable and OnDisable run.
	/// </summary>
	public class NavigationController : MonoBehaviour
	{
		public List<ViewController> viewControllers = new List<ViewController>();

		public ViewController Current
		{
			get { return viewControllers.Count > 0 ? viewControllers[viewControllers.Count - 1] : null; }
		}

		public void Push(ViewController viewController)
		{
			Hide(Current);
			viewControllers.Add(viewController);
			Show(viewController);
		}

		/// <summary>
		/// Back to the first view.
		/// </summary>
		public void PopToRoot()
		{
			while (viewControllers.Count > 1)
			{
				Hide(Current);
				viewControllers.RemoveAt(viewControllers.Count - 1);
			}
			Show(Current);
		}

		private static void Show(ViewController viewController)
		{
			if (viewController != null)
			{
				viewController.transform.localPosition = viewController.Center;
				viewController.gameObject.SetActive(true);
			}
		}

		private static void Hide(ViewController viewController)
		{
			if (viewController != null)
			{
				viewController.transform.localPosition = viewController.Left;
				viewController.gameObject.SetActive(false);
			}
		}
	}
}
