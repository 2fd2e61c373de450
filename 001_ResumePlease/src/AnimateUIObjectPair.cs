/*
 * Serializable data pairing a UI RectTransform with start and end positions, a move duration and a
 * restart delay.
 */
using Sirenix.OdinInspector;
using System;
using UnityEngine;

[System.Serializable]
public class AnimateUIObjectPair
{
    public RectTransform uiObject;
    public Vector2 startPos;    // UIObj的开始和结束位置，结束位置相反
    public Vector2 endPos; // UIObj的开始和结束位置，结束位置相反
    public float duration; // UIObj的移动时间
    public float restartDelay; // UIObj的间隔时间
}
