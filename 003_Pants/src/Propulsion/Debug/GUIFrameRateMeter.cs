namespace Propulsion.Debug
{
	using UnityEngine;
	
	/// <summary>
	/// Display the current frame rate using the Unity GUI Text component
	/// </summary>
	[RequireComponent(typeof(GUIText))]
	public class GUIFrameRateMeter : BaseFrameRateMeter
	{
		/// <summary>
		/// The calculated value as a string
		/// </summary>
		private string calculatedValue;
		
		/// <summary>
		/// Initialize the frame rate meter and impose rules about whether it is
		/// functional or not as a meter
		/// </summary>
		protected override void Start ()
		{			
			// Cannot function without the gui text field to draw the frame rate
			if ( guiText == null ) {
				// Disabling here keeps Draw from ever touching a null guiText.
				enabled = false;
				return;
			}
			
			// Initialize the base functionality
			base.Start ();
		}
		
		/// <summary>
		/// Overridden to add the frame rate itself to the display
		/// </summary>
		protected override void Draw ()
		{
			base.Draw();
			
			// Display the current frame rate in the meter readout
			guiText.text = FrameRate.ToString();
		}
	}
}
