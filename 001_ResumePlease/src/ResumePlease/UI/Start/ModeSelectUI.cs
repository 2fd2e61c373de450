/*
 * A menu with no behaviour of its own beyond MenuUI.
 */
using ResumePlease.UI.Start;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ResumePlease.UI.Start
{
    public class ModeSelectUI : MenuUI
    {
        
    }
}
