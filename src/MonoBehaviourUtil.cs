/*
 * Activation and hit tests by world position: a component matches when each tested axis lies
 * strictly within range of the point, for example y 1.05 against 1.0 with range 0.1.
 */
using UnityEngine;

public static class MonoBehaviourUtil
{
	public static void SetActive(Component c, bool value)
	{
		c.gameObject.SetActive(value);
	}
	
	public static bool CheckVertical(Component c, float y, float range)
	{
		return Mathf.Abs(c.transform.position.y - y) < range;
	}
	
	public static bool CheckHorizon(Component c, float x, float range)
	{
		return Mathf.Abs(c.transform.position.x - x) < range;
	}
	
	public static bool CheckHV(Component c, float x, float y, float range)
	{
		return CheckHorizon(c, x, range) && CheckVertical(c, y, range);
	}
}
