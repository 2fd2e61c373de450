/*
 * Inherits all behaviour from MenuUI unchanged and adds no members.
 */
using ResumePlease.UI.Start;

public class ControllerMenu:MenuUI
{
}
