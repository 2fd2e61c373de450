/*
 * Two-valued enum with Bill as 0 and Object as 1.
 */
using UnityEngine;

public enum NeedToPayItemType
{
    Bill,
    Object
}
