using UnityEngine;
using GameCtrl;

/// <summary>
/// When this is attached to a GameObject, Unity calls the empty Start once and the empty Update
/// every frame.
/// </summary>
public class UIOptionGlobal : MonoBehaviour
{
	// Use this for initialization

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
