/*
 * Registers itself as UIGlobal.uiFm while alive, and lets callers set the depth of its child
 * Panel, switching that panel to automatic render-queue ordering.
 */
using UnityEngine;
using GUIGlobal;

public class UIFm : MonoBehaviour
{

    private void Start()
    {
        UIGlobal.uiFm = this;
    }
    private void Update()
    {
    }
    void OnDestroy()
    {
        UIGlobal.uiFm = null;
    }

    public void SetUIFmDepth(int depth)
    {
        UIPanel theUIPanel = transform.FindChild("Panel").GetComponent<UIPanel>();
        if (theUIPanel != null)
        {
            theUIPanel.renderQueue = UIPanel.RenderQueue.Automatic;
            theUIPanel.depth = depth;
        }
    }

}
