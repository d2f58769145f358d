/*
 * Adds the same handler three times to a view's viewDidLayout, clears it with null, then adds it
 * once, so each layout logs one rising count.
 */
using UnityEngine;
using Propulsion;

public class Test : MonoBehaviour
{
	public PropView view;
	
	private int triggerCount;
	
	// Use this for initialization
	void Start ()
	{
		view.viewDidLayout += OnViewDidLayout;
		view.viewDidLayout += OnViewDidLayout;
		view.viewDidLayout += OnViewDidLayout;
		
		view.viewDidLayout = null;
		view.viewDidLayout += OnViewDidLayout;
	}
	
	private void OnViewDidLayout(PropView sender)
	{
		triggerCount++;
		
		Debug.Log("OnViewDidLayout: " + triggerCount);
	}
}
