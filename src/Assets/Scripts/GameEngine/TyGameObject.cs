/*
 * An empty MonoBehaviour with no fields or methods of its own.
 */
using UnityEngine;

namespace GameEngine
{
	public class TyGameObject : MonoBehaviour {
	
	}
}
