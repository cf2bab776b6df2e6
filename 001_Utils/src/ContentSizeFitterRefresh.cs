/*
 * Refreshes nested UI layout from the bottom up: it recurses into active children first, then
 * re-applies any LayoutGroup and forces an immediate rebuild where a ContentSizeFitter sits.
 * Parents are therefore sized around children that are already updated. It runs once in Start and
 * can be called again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContentSizeFitterRefresh : MonoBehaviour
{
    void Start()
    {
        RefreshContentFitters();
    }
    
    public void RefreshContentFitters()
    {
        RefreshContentFitter((RectTransform)transform);
    }
    
    private void RefreshContentFitter(RectTransform rectTransform)
    {
        // An inactive object stops the walk for its whole subtree, and activeSelf looks only at
        // this object's own flag.
        if (rectTransform == null || !rectTransform.gameObject.activeSelf) return;

        foreach (RectTransform child in rectTransform)
        {
            RefreshContentFitter(child);
        }

        LayoutGroup layoutGroup = rectTransform.GetComponent<LayoutGroup>();
        ContentSizeFitter contentSizeFitter = rectTransform.GetComponent<ContentSizeFitter>();
        
        if (layoutGroup != null)
        {
            layoutGroup.SetLayoutHorizontal();
            layoutGroup.SetLayoutVertical();
        }
        
        if (contentSizeFitter != null)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(rectTransform);
        }
    }
}
