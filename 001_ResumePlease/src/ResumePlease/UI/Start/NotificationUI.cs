/*
 * A menu with no behaviour of its own beyond MenuUI.
 */
using ResumePlease.UI.Start;
using UnityEngine;

namespace ResumePlease.UI.Start
{
    public class NotificationUI : MenuUI
    {
    }
}
