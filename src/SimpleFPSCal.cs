/*
 * Draws an FPS label averaged over three-second windows and advances the shared timer once per
 * physics step.
 */
using UnityEngine;

public class SimpleFPSCal : MonoBehaviour {
	
	public void OnGUI()
	{
		XGUI.xLabelFPS(3.0F);
	}
	
	public void FixedUpdate()
	{
		XGUIAbstract.timePassed++;
	}
}
