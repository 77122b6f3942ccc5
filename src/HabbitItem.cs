/*
 * HabbitSaves is one saved entry. HabbitItem shows its title and copies the title into the input
 * on click. After a press held over one second, it asks to delete the entry from
 * GameMain.Inst._habbitSaves.
 */
using UnityEngine;

[System.Serializable]
public class HabbitSaves
{
	public int Group;
	
	public string Title;
}

public class HabbitItem : MonoBehaviour {
	
	
	public UILabel _title;
	public BoxCollider col;
	
	HabbitSaves hSaves;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(isPress)
		{
			PressTimer += GameMain.CacheDeltaTime;
			
			if(PressTimer > 1f)
			{
				// Ends the press first so the confirm window opens only once.
				ReleaseEvent();
				
				UI_Common.Inst.ShowConfirmWindow(DataTableManager.GetTableString(176)+ "\n" 
				                                 + _title.text
				                                 ,DeleteItem);
			}
				
		}
		
	}
	
	void DeleteItem()
	{
		// Removes this exact instance, since HabbitSaves defines no equality of its own, then
		// rebuilds the list.
		GameMain.Inst._habbitSaves.Remove(hSaves);
		
		
		UISingleton<UI_Account>.Inst.habbitManager.Show();
	}
	
	public void Init(HabbitSaves hs)
	{
		_title.text = hs.Title;
		hSaves = hs;
		
		MonoBehaviourUtil.SetActive(this,true);
		
		ResizeCollider();
	}
	
	public void ClickEvent()
	{
		TransformUtil.PlayerTweenScale(transform);
		
		UISingleton<UI_Account>.Inst._disInput.value = _title.text;
	}
	
	bool isPress;
	float PressTimer;
	public void PressEvent()
	{
		isPress = true;
		PressTimer = 0;
	}
	
	public void ReleaseEvent()
	{
		isPress = false;
	}
	
	public void ResizeCollider()
	{
		_title.ResizeCollider();
		
		// Width follows the label plus 120 of padding, and height is fixed at 145.
		col.size = new Vector3(_title.localSize.x + 120,145,col.size.z);
	}
}
