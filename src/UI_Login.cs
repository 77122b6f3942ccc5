/*
 * Login screen: Awake registers the static instance and hides the menu, and the start click swaps
 * the prompt for the menu.
 */
using UnityEngine;

public class UI_Login : MonoBehaviour
{
	public static UI_Login Inst;

	public Transform _ckickToStart;
	public GameObject _menu;
	


	// Use this for initialization
	void Awake () {
		Inst = this;
		_menu.SetActive(false);

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ClickStart(){
		ShowMenu();
	}
	public void ShowMenu(){
		TransformUtil.SetActive(_ckickToStart,false);
		_menu.SetActive(true);
	}

	private void StartGame(){
		print("------StartGame------");
		Destroy(this.gameObject);
	}
	
	public void LoadGame(){
		
	}

}
