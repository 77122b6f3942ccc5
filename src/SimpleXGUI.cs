/*
 * Estimates frames per second from a timer that grows by one physics step per FixedUpdate and from
 * a snapshot of the frame count. Both are held in static fields shared by every caller. xLabelFPS
 * recomputes only once the timer reaches the interval, and otherwise draws the cached value.
 */
using UnityEngine;

public abstract class XGUIAbstract 
{
	private static float? _fixedDeltaTime;
	private static float _timePassed;
	
	protected static float fixedDeltaTime
	{
		get
		{
			if(!_fixedDeltaTime.HasValue)
			{
				_fixedDeltaTime = Time.fixedDeltaTime;
			}
			return _fixedDeltaTime.Value;
		}
	}
	
	public static float timePassed
	{
		get
		{
			return _timePassed;
		}
		set
		{
			// Any nonzero assignment adds one fixed step instead of the assigned value, and only
			// zero resets the timer. With 0.02 s steps, 150 increments give 3.0; if 180 frames
			// passed meanwhile, the FPS shown is 60.00.
			_timePassed = value == 0
					? 0
					: _timePassed + fixedDeltaTime;
		}
	}
	protected static float framesPerSecond;
	protected static int framesPassed;
	
}

public class XGUI : XGUIAbstract
{
	private static float _interval;
	
	private XGUI()
	{
	}
	
	public static void xLabelFPS()
	{
		xLabelFPS(1.0F);
	}
	
	public static void xLabelFPS(float interval)
	{
		_interval = interval;
		
		string fpsString = calculateFPS();
		GUI.Label(new Rect(0, 0, 100, 50), fpsString);
	}

	
	protected static string calculateFPS()
	{
		if (timePassed >= _interval)
		{
			float passedFrames = Time.frameCount - framesPassed;
			float fps = passedFrames / timePassed ;
			
			framesPassed = Time.frameCount;
			framesPerSecond = fps;
			timePassed = 0.0F;
		}
		
		return framesPerSecond.ToString("0.00");		
	}
}
