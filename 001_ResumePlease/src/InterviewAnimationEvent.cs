/*
 * Provides parameterless methods that activate two assigned objects or deactivate a third.
 */
using UnityEngine;
using UnityEngine.UI;

public class InterviewAnimationEvent : MonoBehaviour
{
    public GameObject Objectshow;
    public GameObject Objectshow2;
    public GameObject Objecthide;
    void ObjectShow()
    {
        Objectshow.SetActive(true);
        Objectshow2.SetActive(true);
    }
    /// <summary>
    /// Only Objecthide changes; the shown pair stays active.
    /// </summary>
    void ObjectHide()
    {
        Objecthide.SetActive(false);
    }
}
