using UnityEngine;

public class EventInst : MonoBehaviour {

	
	public enum EventType{
		
		None = 0,
		GetItem,
	}
	
	
	public EventType eventType;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void OnTriggetEnter(Collider c)
	{
		
	}
}
