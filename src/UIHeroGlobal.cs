/*
 * Unity component whose Start and Update callbacks are empty.
 */
using Game;
using UnityEngine;

public class UIHeroGlobal : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
