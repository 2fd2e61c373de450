/*
 * Declares an empty MonoBehaviour that has no fields or methods.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UiSelectionDebug : MonoBehaviour
{
}
