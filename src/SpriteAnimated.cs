/*
 * Cycles a UISprite through the named sheets. It moves on by one name each time the Speed-scaled
 * timer passes one second and wraps back to the first name, so Speed 2 switches about every half
 * second.
 */
using UnityEngine;

public class SpriteAnimated : MonoBehaviour {
	public UISprite Sprite;
	public string[] Sheets;
	
	int CurIndex = 0;
	public int MaxIndex = 0;
	public float Speed = 1;
	
	// Use this for initialization
	void Awake () {
		// Overrides any inspector value with the sheet count.
		MaxIndex = Sheets.Length;
		Sprite.spriteName = Sheets[CurIndex];
	}

	float Timer = 0f;
	
	// Update is called once per frame
	void Update () {
		Timer += Time.deltaTime * Speed;
		if(Timer > 1){
			Timer = 0;
			CurIndex = (CurIndex >= MaxIndex - 1) ? 0 : CurIndex + 1;

			Sprite.spriteName = Sheets[CurIndex];
		}
	}
}
