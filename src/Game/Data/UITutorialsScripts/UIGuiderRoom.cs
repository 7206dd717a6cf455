/*
 * Drives the tutorial overlay of the room screen. Awake finds eight guide panels and a background
 * by name, then registers the component in GUIGlobal.UIGuiderGlobal.guiderRoom. Each step shows
 * one panel and fills a named label from the message table. Entering the fight hides everything
 * and starts the room.
 */
using UnityEngine;

public class UIGuiderRoom : MonoBehaviour
{
    private const byte Guider_Room_Count = 8;

    private GameObject mGuider_AllFm;
    /// <summary>
    /// Index order follows the Awake lookups. GameObject.Find returns only active objects, so the
    /// panels must be active when Awake runs.
    /// </summary>
    private GameObject[] Guider_Room_Array = new GameObject[Guider_Room_Count];

    void Awake()
    {
		Guider_Room_Array[0] = GameObject.Find("Guider_Roon_Map");
        Guider_Room_Array[1] = GameObject.Find("Guider_Room_Player");
        Guider_Room_Array[2] = GameObject.Find("Guider_Room_ClickHead");
        Guider_Room_Array[3] = GameObject.Find("Guider_Room_ChooseHero");
        Guider_Room_Array[4] = GameObject.Find("Guider_Room_SkillDes");
        Guider_Room_Array[5] = GameObject.Find("Guider_Room_Confirm");
        Guider_Room_Array[6] = GameObject.Find("Guider_Room_Talent");
        Guider_Room_Array[7] = GameObject.Find("Guider_Room_StartGame");
        mGuider_AllFm = GameObject.Find("Room_FM0");
        
        OnClickFmToNextStep();

        GUIGlobal.UIGuiderGlobal.guiderRoom = this;
    }
    
    private void SetGuiderRoomActive(int Index)
    {
        // Exactly one panel is shown. An index outside 0 to 7, such as the -1 used in
        // Guider_EnterFight, hides all of them.
        for (int t = 0; t < Guider_Room_Array.Length; t++)
        {
            if (t == Index)
            {
				Guider_Room_Array[t].SetActive(true);
			
            }
            else
            {
                Guider_Room_Array[t].SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// 清空全部英雄
    /// </summary>
    private void ClearRoomHero()
    {
		// Each of the four lists is cleared and left with the single entry 1.
		GUIGlobal.UIRoomGlobal.AllHeroList.Clear();
		GUIGlobal.UIRoomGlobal.AllPHYHeroList.Clear();
		GUIGlobal.UIRoomGlobal.AllMAGHeroList.Clear();
		GUIGlobal.UIRoomGlobal.AllDEFHeroList.Clear();
		GUIGlobal.UIRoomGlobal.AllHeroList.Add(1);
		GUIGlobal.UIRoomGlobal.AllPHYHeroList.Add(1);
		GUIGlobal.UIRoomGlobal.AllMAGHeroList.Add(1);
		GUIGlobal.UIRoomGlobal.AllDEFHeroList.Add(1);
    }

    #region "新手引导的逻辑"

    public void OnClickFmToNextStep()
    {
    }
    
    /// <summary>
    /// 进入战斗
    /// </summary>
    private void Guider_EnterFight()
    {
		GUIGlobal.UIRoomGlobal.theGameRoom.OnClickStart(null);
        mGuider_AllFm.SetActive(false);
        SetGuiderRoomActive(-1);
    }

    private void Guider_Room_Step(byte Index, byte Step, string LabelName, ushort StringIndex)
    {
        SetGuiderRoomActive(Index);
        // LabelName names a direct child of the chosen panel. When that child has no UILabel, the
        // text is left unchanged.
        UILabel Test = Guider_Room_Array[Index].transform.FindChild(LabelName).GetComponent<UILabel>();
        if (Test != null)
        {
            Test.text = GUIGlobal.UIGlobal.GetMessageStr(StringIndex);
        }
    }

    #endregion
}
