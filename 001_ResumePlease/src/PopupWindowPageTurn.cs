/*
 * Shows one page of a popup at a time and highlights the matching tab button, starting on page 0.
 * PreviousPage and NextPage clamp to the first and last page, so they stop at the ends instead of
 * wrapping around. Tabs are matched to sprites by index. A missing highlighted sprite falls back
 * to the normal one, and a missing normal sprite leaves the button's sprite unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupWindowPageTurn : MonoBehaviour
{
    public List<GameObject> pages;
    public List<Button> tabButtons;
    public List<Sprite> tabNormalSprites;
    public List<Sprite> tabHighlightedSprites;
    private int currentPageIndex;

    void Start()
    {
        ShowPage(0);
    }

    public void ShowPage(int index)
    {
        if (index < 0 || index >= pages.Count)
        {
            Debug.LogWarning($"无效页索引：{index}，页面总数：{pages.Count}");
            return;
        }
        currentPageIndex = index;
        for (int i = 0; i < pages.Count; i++)
        {
            pages[i].SetActive(i == index);
        }
        if (tabButtons == null || tabButtons.Count == 0) return;
        for (int i = 0; i < tabButtons.Count; i++)
        {
            Image btnImage = tabButtons[i].GetComponent<Image>();
            if (btnImage != null)
            {
                Sprite targetSprite = (i == index && i < tabHighlightedSprites.Count)
                    ? tabHighlightedSprites[i]
                    : (i < tabNormalSprites.Count) ? tabNormalSprites[i] : null;

                if (targetSprite != null)
                {
                    btnImage.sprite = targetSprite;
                }
            }
        }
    }

    public void PreviousPage()
    {
        int newIndex = Mathf.Max(0, currentPageIndex - 1);
        ShowPage(newIndex);
    }

    public void NextPage()
    {
        int newIndex = Mathf.Min(pages.Count - 1, currentPageIndex + 1);
        ShowPage(newIndex);
    }

    public void ClosePopup()
    {
        // Hides this object's parent, and with it this object and all of its siblings.
        transform.parent.gameObject.SetActive(false);
    }
}
