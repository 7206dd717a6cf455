/*
 * Data holder for an int ID, a target Transform and two GameObjects; it has no behavior.
 */
using UnityEngine;

public class MiniMapObj{
	public int objID;
	public Transform TargetTrans = null;
	public GameObject mapSpriteobj;
	public GameObject mapHeroHeadFm;
}
