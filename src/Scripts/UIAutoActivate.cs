/*
 * Activates the children of a scroll view's content that are near the visible area and deactivates
 * the rest, checking again each time the parent panel's clip moves. Start finds the UIPanel and
 * its UIScrollView and hooks onClipMove. ReActivate then scans the cached children by world Y in
 * three states. The cache is rebuilt only when the number of children changes.
 */
using GUIGlobal;
using System.Collections.Generic;
using UnityEngine;

public class UIAutoActivate : MonoBehaviour 
{
    private UIPanel mPanel;
    private UIScrollView mScroll;
    private List<GameObject> ChildList = new List<GameObject>();
    private int ChildCount;
    public int Columns = 1;

	void Start ()
    {
        mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
        if (mPanel != null)
        {
            mScroll = mPanel.GetComponent<UIScrollView>();
        }
        else
        {
            Debug.LogError("UIAutoActivate need a UIPanel with UIScrollView in parent");
        }

        if (mScroll != null)
        {
            // Assigning replaces any other onClipMove handler instead of adding to it.
            mScroll.GetComponent<UIPanel>().onClipMove = this.OnMove;
        }
        else
        {
            Debug.LogError("UIAutoActivate need a UIPanel with UIScrollView in parent");
        }

	}

    void OnMove(UIPanel panel)
    {
        ReActivate();
    }

    void ReActivate()
    {
        // A reordering that keeps the same number of children keeps the old cached order.
        if (ChildCount != transform.childCount)
        {
            ChildCount = transform.childCount;
            ChildList = GetChildList();
        }

        // State 0 hides children until it reaches the first one whose world Y is below 1. It
        // activates that child and up to Columns children before it; for example, with Columns 2
        // and index 5, it activates 5, 4 and 3. State 1 activates children until one falls below
        // -1, plus Columns-1 after it. State 2 hides the rest.
        int State = 0;
        for (int i = 0; i < ChildList.Count; i++)
        {
            switch (State)
            {
                case 0:
                    if (ChildList[i].transform.position.y < 1.0f)
                    {
                        ChildList[i].SetActive(true);
                        for (int j = 1; j <= Columns; j++)
                        {
                            if ((i - j) >= 0)
                            {
                                ChildList[i - j].SetActive(true);
                            }
                            else
                            {
                                break;
                            }
                        }
                        ++State;
                    }
                    else
                    {
                        ChildList[i].SetActive(false);
                    }
                    break;
                case 1:
                    ChildList[i].SetActive(true);
                    if (ChildList[i].transform.position.y < -1.0f)
                    {
                        for (int j = 1; j < Columns; j++)
                        {
                            // The loop index moves forward here, so state 2 does not hide these
                            // siblings.
                            i++;
                            if (i < ChildList.Count)
                            {
                                ChildList[i].SetActive(true);
                            }
                        }
                        ++State;
                    }
                    break;
                case 2:
                    ChildList[i].SetActive(false);
                    break;
            }
        }
    }

    /// <summary>
    /// Reads ChildCount, so ReActivate sets it before calling this.
    /// </summary>
    List<GameObject> GetChildList()
    {
        List<GameObject> TempList = new List<GameObject>();
     
        for (int i = 0; i < ChildCount; i++)
        {
            GameObject temobj = transform.GetChild(i).gameObject;                  
            TempList.Add(temobj);
        }
        return TempList;
    }
}
