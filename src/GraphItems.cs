/*
 * Draws one bar in a cost graph. It shows an amount, a date and a percent, and it scales the bar
 * by height. A line made of _line's children is kept stretched from the cost label to a target
 * point.
 */
using UnityEngine;

public class GraphItems : MonoBehaviour {

	public UILabel _cost,_date,_percent;
	public Transform _progress;
	public Transform _line;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Redraws every frame so the line follows if either end moves. drawTarget is the zero
		// vector until DrawTo is first called.
		DrawTo(drawTarget);
	}
	
	public void Init(GraphStruct gs)
	{
		MonoBehaviourUtil.SetActive(this,true);
		SetCost(gs.cost);
		SetDate(gs.date);
	}
	
	public void SetCost(float p)
	{
		_cost.text = "$" + GameMain.ParseMoneyStr(p);
	}
	
	public void SetDate(string d)
	{
		_date.text = d;
	}
	
	public void SetProgress(float p)
	{
		_progress.localScale = new Vector3(1,p,1);
	}
	
	public void SetPercent(float p)
	{
		_percent.text = (p*100).ToString("0.0") + "%";
	}
	Vector3 drawTarget;
	public void DrawTo(Vector3 target)
	{
		drawTarget = target;
		Vector3 normaldir = (target - _cost.transform.position).normalized;
		float far = (_cost.transform.position - target).magnitude;
		
		// Children are spaced evenly with the last one on the target, so 4 children over a
		// distance of 8 sit at 2, 4, 6 and 8.
		float item_far = far / _line.childCount;

		for(int i = 0 ; i < _line.childCount;i++)
		{
			Transform item = _line.GetChild(i);
			item.position = _cost.transform.position + normaldir * (item_far * (i+1));
		}
	}
}
