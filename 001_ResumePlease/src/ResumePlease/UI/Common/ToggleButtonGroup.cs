/*
 * Keeps one ToggleButtonEntry on at a time. Awake gathers the entries, links each one to this
 * group and turns all of them off. Start, and OnEnable when enableSelectFirst is set, turn on the
 * first entry; an empty list throws. OnEntryToggled switches the previous entry off before
 * switching the new one on.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ResumePlease.UI.Common
{
  public class ToggleButtonGroup : MonoBehaviour
  {
    [SerializeField]
    private bool enableSelectFirst = true;

    [SerializeField]
    private bool autoFindToggleButtons;

    [SerializeField]
    private List<ToggleButtonEntry> toggleButtons;

    private ToggleButtonEntry currentOnEntry;

    private void Awake()
    {
      if (autoFindToggleButtons)
      {
        toggleButtons = GetComponentsInChildren<ToggleButtonEntry>().ToList();
      }

      foreach (var button in toggleButtons)
      {
        button.Setup(this);
        button.OnToggleOff();
      }
    }


    private void Start()
    {
      OnEntryToggled(toggleButtons[0]);
    }

    private void OnEnable()
    {
      if (enableSelectFirst)
      {
        OnEntryToggled(toggleButtons[0]);
      }
    }

    public void OnEntryToggled(ToggleButtonEntry entry)
    {
      // Choosing the current entry again does nothing; this makes the Start call after the first
      // OnEnable a no-op.
      if (entry == currentOnEntry)
        return;

      currentOnEntry?.OnToggleOff();
      currentOnEntry = entry;
      currentOnEntry.OnToggleOn();
    }
  }
}
