/*
 * Loads a particle prefab from Resources by id and places it at a world position; the 2D variant
 * parents it under the UI root, and the other creates it without a parent.
 */
using UnityEngine;

public class ParticleManager : MonoBehaviour
{
	public static ParticleManager Inst;
	
	void Awake()
	{
		Inst = this;
	}
	
	public void LoadParticle2D(int id, Vector3 pos)
	{
		GameObject go = NGUITools.AddChild(GameMain.Inst._UIRoot, LoadPrefab(id));
		go.transform.position = pos;
	}
	
	public void LoadParticle(int id, Vector3 pos)
	{
		GameObject go = Instantiate(LoadPrefab(id));
		go.transform.position = pos;
	}
	
	GameObject LoadPrefab(int id)
	{
		return (GameObject)Resources.Load(GLOBALCONST.DIR_RESOURCES_PARTICLE + id);
	}
}
