using UnityEngine;
using GameCtrl;
using GameCore;

public class UIOptionGlobal : MonoBehaviour
{
	// Use this for initialization

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
