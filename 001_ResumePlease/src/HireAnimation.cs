/*
 * Sets the Animator bool "Hire" to true while the pointer is over this element and to false on
 * exit and at Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HireAnimation : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Animator animator;
    public void OnPointerExit(PointerEventData eventData)
    {
        animator.SetBool("Hire", false);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        animator.SetBool("Hire", true);
    }

    void Start()
    {
        animator.SetBool("Hire", false);
    }

}
