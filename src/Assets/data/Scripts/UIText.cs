/*
 * Sets a label's text from the global UI text table, using the label's TextID when that ID is
 * positive. Start and Update are empty.
 */
using UnityEngine;

/// <summary>
/// UI显示文字
/// </summary>
public class UIText : MonoBehaviour
{

    void Start()
    {
    }

    void Update()
    {
    }
    /// <summary>
    /// 按编辑器上的ID
    /// </summary>
    /// <param name="sender"></param>
    private void OnLabelIntial(Object sender)
    {
        if (sender as UILabel != null && (sender as UILabel).TextID > 0)
            (sender as UILabel).text = GUIGlobal.UIGlobal.GetUIText((ushort)(sender as UILabel).TextID);
    }
}
