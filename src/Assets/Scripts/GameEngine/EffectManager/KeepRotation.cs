/*
 * In every LateUpdate, forces this object's world rotation to the KeepingRotation Euler angles,
 * overriding any rotation inherited from its parents.
 */
using System.Security.Cryptography;
using GameEngine;
using UnityEngine;

public class KeepRotation : MonoBehaviour {

    public Vector3 KeepingRotation = new Vector3(0f, 0f, 0f);

    private void LateUpdate()
    {
        this.gameObject.transform.rotation = Quaternion.Euler(KeepingRotation);
    }
}
