/*
 * Each AddPost clones the label template under the grid, sets its text, activates the clone and
 * repositions the grid.
 */
using UnityEngine;

public class SideHintManager : MonoBehaviour
{
	public static SideHintManager Inst;
	
	public UIGrid _grid;
	//會自行消失的提示範本
	public UILabel _post;
	
	void Awake()
	{
		Inst = this;
	}
	
	public void AddPost(string text)
	{
		GameObject go = NGUITools.AddChild(_grid.gameObject, _post.gameObject);
		go.GetComponent<UILabel>().text = text;
		go.SetActive(true);
		_grid.Reposition();
	}
}
