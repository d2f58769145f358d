/*
 * Each time it is enabled, shows the last score change as "+N" at full opacity, then after 1.75
 * seconds fades the text to transparent over 0.25 seconds.
 */
using UnityEngine;
using Propulsion.Animation;

public class ScoreNotification : MonoBehaviour
{
	protected PropBitmapFontText scoreText;
	
	private void Awake()
	{
		scoreText = GetComponent<PropBitmapFontText>();
	}
	
	private void OnEnable()
	{
		scoreText.Text = string.Format("+{0}", TrackedStats.LastPoints.ToString());
		// Alpha goes back to 1 because an earlier showing may have left the text faded out.
		scoreText.Color = new Color(1, 1, 1, 1);
		
		Invoke("FadeOut", 1.75f);
	}
	
	private void OnDisable()
	{
		// A pending fade is cancelled so it can't fire while the object is disabled.
		CancelInvoke("FadeOut");
	}
	
	private void FadeOut()
	{
		scoreText.ColorTo(new Color(1, 1, 1, 0), 0.25f);
	}
}
