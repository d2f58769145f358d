namespace Propulsion.Debug
{
	using UnityEngine;
	
	/// <summary>
	/// Display the current frame rate using the Unity TextMesh component
	/// </summary>
	[RequireComponent(typeof(TextMesh))]
	public class UnityFrameRateMeter : BaseFrameRateMeter
	{
		/// <summary>
		/// The frame rate text display 
		/// </summary>
		private TextMesh frameRateText;
	
		/// <summary>
		/// Initialize the frame rate meter and impose rules about whether it is
		/// functional or not as a meter
		/// </summary>
		protected override void Start ()
		{			
			// A missing TextMesh disables the meter and skips base.Start, so Draw never writes to
			// a null reference.
			frameRateText = gameObject.GetComponent<TextMesh>();	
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
			base.Draw();
			
			// Update the text with the current frame rate
			frameRateText.text = FrameRate.ToString();
		}
	}
}
