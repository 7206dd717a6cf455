/*
 * Runs the player-head picker: a panel that slides in and out, a grid of head items cloned from a
 * template, and a highlight sprite over the chosen one. Start finds scene objects by name, sets
 * ChooseID from the current face ID, adds the template as item 0 and registers itself as
 * UIGlobal.changeHead; OnDestroy clears that. UpdatePlayerHead adds clones up to the count of
 * UILoginGlobal.PlayersHead and sets their sprites. ChooseID counts from 1, so item i is ID i+1.
 */
using System.Collections.Generic;
using UnityEngine;
using GUIGlobal;

public class UIChangeHead : MonoBehaviour
{
    private GameObject PlayerHeadModel;
    private List<GameObject> PlayerHeadObjList = new List<GameObject>();
    private List<UISprite> PlayerHeadSpriteList = new List<UISprite>();

    private UISprite ChooseLight;
    private byte ChooseID;
    private GameObject MoveChangeHead;
    private GameObject CoverFm;
    private UIScrollView HeadDragPanel;
    private GameObject HeadTopFlash;
    private GameObject HeadBottomFlash;

    private Vector3 pos;

    // Use this for initialization
    void Start()
    {
        // Lookups use exact scene names. A missing ChooseSprite or HeadDragPanel throws a
        // NullReferenceException when GetComponent is called.
        MoveChangeHead = GameObject.Find("PlayerHeadOffSet");
        PlayerHeadModel = GameObject.Find("000PlayerHead");
        ChooseLight = GameObject.Find("ChooseSprite").GetComponent<UISprite>();
        CoverFm = GameObject.Find("HeadCover");
        HeadDragPanel = GameObject.Find("HeadDragPanel").GetComponent<UIScrollView>();
        HeadTopFlash = GameObject.Find("HeadTopDragFlash");
        HeadBottomFlash = GameObject.Find("HeadBottomDragFlash");
        ChooseID = UIPlayerGlobal.TheHallPersonalInfo.PlayerFaceID;
        AddFirstObj();
        // Puts the panel at x -900, the same place MovePlayerHeadPanel(false) moves it back to.
        MoveChangeHead.transform.localPosition = new Vector3(-900, -100, 0);
        CoverFm.SetActive(false);

        UIGlobal.changeHead = this;
    }

    public void MovePlayerHeadPanel(bool IsMoveIn)
    {
        if (IsMoveIn)
        {
            // Slides in over 0.2 seconds, and the cover is shown with it.
            TweenPosition.Begin(MoveChangeHead, 0.2f, new Vector3(350, -100, 0));
            CoverFm.SetActive(true);
        }
        else
        {
            TweenPosition.Begin(MoveChangeHead, 0.2f, new Vector3(-900, -100, 0));
            CoverFm.SetActive(false);
        }
    }

    private void InstanticePlayerHeadList()
    {
        // Starts at the current item count, so repeated calls only add clones for new heads, and
        // no method removes items.
        for (int i = PlayerHeadObjList.Count; i < UILoginGlobal.PlayersHead.Count; i++)
        {
            PlayerHeadObjList.Add(
                (GameObject)Instantiate(
                    PlayerHeadObjList[0],
                    PlayerHeadObjList[0].transform.position,
                    Quaternion.identity)
                );
            // OnClickChooseHead reads the first three characters of this name as the index.
            PlayerHeadObjList[i].name = UIGlobal.GetGameObjName("PlayerHead", i, UILoginGlobal.PlayersHead.Count);
            PlayerHeadObjList[i].transform.parent = PlayerHeadObjList[0].transform.parent;
            PlayerHeadObjList[i].transform.localScale = PlayerHeadObjList[0].transform.localScale;

            // Keeps PlayerHeadSpriteList in the same order as PlayerHeadObjList.
            GetListValue(PlayerHeadObjList[i]);
        }
    }

    public void UpdatePlayerHead()
    {
        InstanticePlayerHeadList();
        for (int i = 0; i < UILoginGlobal.PlayersHead.Count; i++)
        {
            // For example, a value of 5 gives the sprite name "PlayerHead_5".
            PlayerHeadSpriteList[i].spriteName = "PlayerHead_" + UILoginGlobal.PlayersHead[i];
        }
        UIGlobal.ToGride(PlayerHeadObjList[0]);
        SetChooseLight();
    }

    private void OnClickCloseButton()
    {
        UIGlobal.PlaySE(300001);
        MovePlayerHeadPanel(false);
    }

    private void OnClickSureButton()
    {
        UIGlobal.PlaySE(300001);
        MovePlayerHeadPanel(false);
        // Sends no request when the confirmed face is the one already in use.
        if (ChooseID == UIPlayerGlobal.TheHallPersonalInfo.PlayerFaceID)
        {
            return;
        }
        UIGlobal.GUIOnChangePlayerHead(ChooseID);
    }

    private void OnClickChooseHead(GameObject send)
    {
        // The first three characters hold an index counted from 0. For example, "004PlayerHead"
        // gives 4 + 1, so ChooseID is 5.
        ChooseID = (byte)(int.Parse(send.name.Substring(0, 3)) + 1);
        SetChooseLight();
    }

    private void SetChooseLight()
    {
        // Turns the ID back into an index, so ChooseID must be between 1 and the item count. The
        // highlight sits 170 to the left of the item and 220 above it.
        pos = PlayerHeadObjList[ChooseID - 1].transform.localPosition;
        pos.x -= 170;
        pos.y += 220;
        ChooseLight.transform.localPosition = pos;
    }

    private void GetListValue(GameObject target)
    {
        PlayerHeadSpriteList.Add(target.transform.FindChild("PlayerHead").GetComponent<UISprite>());
    }

    private void AddFirstObj()
    {
        PlayerHeadObjList.Add(PlayerHeadModel);
        GetListValue(PlayerHeadModel);
    }

    void OnDestroy()
    {
        UIGlobal.changeHead = null;
    }

    // Update is called once per frame
    void Update()
    {
        // Updates the drag flash markers only while the panel object is active.
        if (MoveChangeHead.activeSelf)
        {
            UIFlashManage.GetDragFlash(HeadDragPanel);
            HeadTopFlash.SetActive(UIFlashManage.TopFlash);
            HeadBottomFlash.SetActive(UIFlashManage.BottomFlash);
        }
    }
}
