/*
 * Unity component exposing one shared static HallPersonalInfo; its Start and Update are empty.
 */
using GUIGlobal;
using UnityEngine;

public class UILeagueMatchGlobal : MonoBehaviour
{
    public static HallPersonalInfo LeagueInfo = new HallPersonalInfo();

    public static void Start()
    {
    }

    private void Update()
    {
    }
}
