/*
 * Serializable pairing of a UI Graphic with a float lightTime value.
 */
using Sirenix.OdinInspector;
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class BlinkPair
{
	public Graphic image;
	public float lightTime;
}
