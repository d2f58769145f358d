namespace Propulsion.Debug
{
	using UnityEngine;
	
	/// <summary>
	/// Display the current frame rate using the PropBitmapFontText
	/// </summary>
	[RequireComponent(typeof(PropBitmapFontText))]
	public class BitmapFrameRateMeter : BaseFrameRateMeter
	{
		/// <summary>
		/// The frame rate text display 
		/// </summary>
		private PropBitmapFontText frameRateText;
	
		/// <summary>
		/// Initialize the frame rate meter and impose rules about whether it is
		/// functional or not as a meter
		/// </summary>
		protected override void Start ()
		{			
			// A missing text component disables the meter before base.Start runs, so Draw is never
			// reached with a null reference.
			frameRateText = gameObject.GetComponent<PropBitmapFontText>();	
			// If frame rate text object cannot be initialized we cannot
			// run meter functions and will not initialize base
			if ( frameRateText == null ) {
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
			// Base drawing runs first; the text is then overwritten with the current rate.
			base.Draw();
			
			// Update the text with the current frame rate
			frameRateText.Text = FrameRate.ToString();
		}
	}
}
