/*
 * The first Inst read loads the UI prefab named after T and calls its Wake; later reads reuse it,
 * and a destroyed instance counts as null, so the next read loads it again.
 */
using UnityEngine;

public class UISingleton<T> : MonoBehaviour where T : UISingleton<T>
{
	static T _inst;
	
	public static T Inst
	{
		get
		{
			if(_inst == null)
			{
				_inst = GameMain.Inst.LoadUIPrefab(MemberName).GetComponent<T>();
				_inst.Wake();
			}
			return _inst;
		}
	}
	
	public static string MemberName
	{
		get
		{
			return typeof(T).Name;
		}
	}
	
	public virtual void Wake()
	{
	}
	
	public virtual void Show()
	{
	}
	
	public virtual void Close()
	{
	}
}
