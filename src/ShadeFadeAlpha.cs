/*
 * Lowers the alpha of a named colour property on this renderer's material by Speed per second each
 * frame, starting from the alpha read in Start and restarting from it on every OnEnable.
 */
using UnityEngine;

public class ShadeFadeAlpha : MonoBehaviour
{
	private bool IsPlay = false;
	private Renderer render;
	private Color c;
	private float value = 0f;

	public float Speed = 1.0f;
	public string ColorPropetyName = "_TintColor";
	
    void Start()
    {
		render = GetComponent<Renderer>();
		c = render.material.GetColor(ColorPropetyName);
		value = c.a;
		IsPlay = true;
    }
	
	// Update is called once per frame
	void Update () 
	{
		if(IsPlay){
			value -= Time.deltaTime * Speed;
			render.material.SetColor(ColorPropetyName,new Color(c.r, c.g, c.b, value));
				
		}
	}
	
	void OnEnable(){
		IsPlay = true;
		value = c.a;
	}
	
}
