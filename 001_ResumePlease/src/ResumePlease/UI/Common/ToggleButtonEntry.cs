/*
 * One button in a ToggleButtonGroup. A click reports the entry to its group, and the group
 * switches it on or off. On means the pressed sprite and a shown onToggledShow; off means the
 * original sprite and a hidden onToggledShow.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ResumePlease.UI.Common
{
  public class ToggleButtonEntry : MonoBehaviour
  {
    [SerializeField]
    private Button button;

    [SerializeField]
    private GameObject onToggledShow;

    private ToggleButtonGroup parentGroup;
    private Sprite _originalSprite;

    private bool _init;

    private void Awake()
    {
      InitIfNeed();
    }


    private void InitIfNeed()
    {
      if (_init)
        return;

      _init = true;
      // Stored so OnToggleOff can restore the sprite after the pressed sprite was shown.
      _originalSprite = button.image.sprite;
      button.onClick.AddListener(() =>
      {
        parentGroup.OnEntryToggled(this);
      });
    }

    public void Setup(ToggleButtonGroup group)
    {
      // The group can call Setup before this object's Awake has run; the _init flag adds the click
      // listener exactly once either way.
      InitIfNeed();
      parentGroup = group;
    }

    public void OnToggleOn()
    {
      var pressedSprite = button.spriteState.pressedSprite;
      button.image.sprite = pressedSprite;

      if (onToggledShow != null)
        onToggledShow.SetActive(true);
    }

    public void OnToggleOff()
    {
      button.image.sprite = _originalSprite;

      if (onToggledShow != null)
        onToggledShow.SetActive(false);
    }
  }
}
