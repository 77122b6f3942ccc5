/*
 * Shows one monster entry: Init sets the sprite from the NPC's 2D art, then draws it white if
 * GameMain.Inst.monsterIlla has the NPC's ID, or black otherwise.
 */
using UnityEngine;

public class IllaItems : MonoBehaviour {


    public UISprite _pic;

    public bool IsKilled;

    public NpcData _npcData;

    // Use this for initialization
    void Start () {
    
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Init(NpcData nData)
    {
        _pic.spriteName = nData.Art2D;
        _npcData = nData;
        IsKilled = GameMain.Inst.monsterIlla.ContainsKey(nData.ID);
        _pic.color = IsKilled ? Color.white : Color.black;
        MonoBehaviourUtil.SetActive(this, true);

    }
}
