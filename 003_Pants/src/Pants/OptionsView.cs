/*
 * Debug options screen. On enable, and again whenever updateState is set, it lists the game's
 * spawn-sequence sections and loop sections as text. Each button plays the click sound and runs
 * its action in the button animation's completion callback. Back returns the navigation stack to
 * its root.
 */
using UnityEngine;
using Propulsion;

namespace Pants
{
	public class OptionsView : MonoBehaviour
	{
		#region Inspector Variables
		
		public PropButtonSpriteView backButton   = null;
		public PropButtonSpriteView parseButton  = null;
		public PropButtonSpriteView clearButton  = null;
		public PropBitmapFontText parseText      = null;
		public PropBitmapFontText parseButtonText = null;
		
		#endregion // Inspector Variables
		
		#region Private Variables
		
		/// <summary>
		/// Read once per frame by Update; it is cleared before the refresh, so each time it is set
		/// the display rebuilds once.
		/// </summary>
		bool updateState = false;
		
		#endregion // Private Variables
		
		#region Protected Functions
		
		void OnEnable()
		{
			UpdateDisplay();
		}

		void OnBack()
		{
			Game.SoundManager.SFXButton.Play();
			Common.Extensions.ButtonAnim(backButton.transform, OnBackAnim);
		}
		
		void OnBackAnim(PropAnimator anim)
		{
			Game.NavigationController.PopToRoot();
		}
		
		void OnParseUpdate()
		{
			Game.SoundManager.SFXButton.Play();
			Common.Extensions.ButtonAnim(parseButton.transform, OnParseUpdateAnim);
		}
		
		void OnParseUpdateAnim(PropAnimator anim)
		{
		}
		
		void Update()
		{
			if (updateState == true)
			{
				updateState = false;
				parseButtonText.Text = "UPDATE PARSE";
				
				UpdateDisplay();
			}
		}
		
		void UpdateDisplay()
		{
			// Builds "GAME INFO", then one "start => end (duration)" line per sequence section, a
			// separator, and one "number => delay" line per loop section. Empty arrays leave just
			// the header and the separator.
			System.Text.StringBuilder text = new System.Text.StringBuilder("GAME INFO");
			for (int i = 0; i < Game.Instance.sequenceSections.Length; i++)
			{
				text.AppendFormat("\n{0} => {1} ({2})", Game.Instance.sequenceSections[i].StartSpawnRate, Game.Instance.sequenceSections[i].EndSpawnRate, Game.Instance.sequenceSections[i].Duration);
			}
			text.Append("\n==============================");
			for (int j = 0; j < Game.Instance.sequenceLoopSections.Length; j++)
			{
				text.AppendFormat("\n{0} => {1}", Game.Instance.sequenceLoopSections[j].Number, Game.Instance.sequenceLoopSections[j].Delay);
			}
			
			parseText.Text = text.ToString();
		}

		void OnClearData()
		{
			Game.SoundManager.SFXButton.Play();
			Common.Extensions.ButtonAnim(clearButton.transform, OnClearDataAnim);
		}
		
		void OnClearDataAnim(PropAnimator anim)
		{
		}

		#endregion // Protected Functions
	}
}
