/*
 * Small shared helpers: attribute lookup on an enum value, logging, growing a pooled row list and
 * a weighted random pick.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class CommonFunction
{
	public static T RetrieveEnum<T>(Enum value) where T : Attribute
	{
		return (T)Attribute.GetCustomAttribute(value.GetType().GetField(value.ToString()), typeof(T));
	}
	
	public static bool IsWholeNumber(float p)
	{
		return AccountTodayItem.IsWholeNumber(p);
	}
	
	public static void DebugError(string msg)
	{
		Debug.LogError(msg);
	}
	
	public static void DebugMsgFormat(string format, params object[] args)
	{
		Debug.Log(string.Format(format, args));
	}
	
	//複製list[0]直到數量足夠
	public static void CommonInitSize<T>(int count, List<T> list, UIGrid grid) where T : Component
	{
		while(list.Count < count)
		{
			// list[0] is the template, so the list must hold at least one item whenever count
			// exceeds its size; the list never shrinks.
			list.Add(NGUITools.AddChild(grid.gameObject, list[0].gameObject).GetComponent<T>());
		}
	}
	
	//以ParmC為權重隨機
	public static int RandEffectIndexParmC(List<EffectData> list)
	{
		int total = 0;
		for(int i = 0; i < list.Count; i++)
		{
			total += list[i].ParmC;
		}
		
		// Example: ParmC values 1 and 3 give a total of 4; r = 0 returns index 0, and r = 1 to 3
		// returns index 1.
		int r = UnityEngine.Random.Range(0, total);
		for(int i = 0; i < list.Count; i++)
		{
			r -= list[i].ParmC;
			if(r < 0)
				return i;
		}
		// If every weight is 0, r stays 0 and never drops below zero, so the last index is
		// returned (-1 for an empty list).
		return list.Count - 1;
	}
}
