/*
 * A tutorial window that, in Awake, caches its Animator and wires closeButton to the tutorial's
 * force-end window. When canClickToNext is set it shows continueText and adds a PointerClick
 * EventTrigger; otherwise it hides continueText. A click plays the Hide trigger, waits 0.5 s, then
 * calls NextStep. canClickToNext is read only in Awake, while baseTutorial is read when each
 * handler runs, so BindTutorial may be called later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ResumePlease.Interview.Tutorials
{
    public class TutorialWindowUIComponent : MonoBehaviour
    {
        public BaseTutorial baseTutorial;
        public bool canClickToNext = true;
        public GameObject continueText;
        public Button closeButton;

        Animator animator;


        void Awake()
        {
            animator = this.GetComponent<Animator>();
            if (closeButton != null)
            {
                closeButton.onClick.AddListener(() => { baseTutorial.OpenTutorialEndForceWindow(); });
            }

            if (canClickToNext)
            {
                if (continueText != null && continueText)
                {
                    continueText?.SetActive(true);
                }

                var eventTrigger = gameObject.AddComponent<EventTrigger>();
                var entry = new EventTrigger.Entry
                {
                    eventID = EventTriggerType.PointerClick
                };
                entry.callback.AddListener((data) => { StartCoroutine(PlayHideThenNext()); });
                eventTrigger.triggers.Add(entry);
            }
            else
            {
                if (continueText != null)
                {
                    continueText?.SetActive(false);
                }
            }
        }

        /// <summary>
        /// The 0.5-second wait is fixed and does not read the clip's length; without an Animator
        /// the step advances at once.
        /// </summary>
        private IEnumerator PlayHideThenNext()
        {
            // 播放 Hide 动画
            if (animator != null)
            {
                animator.SetTrigger("Hide");
                yield return new WaitForSeconds(0.5f); // 等待动画时长
            }

            // 动画完成后触发下一步
            baseTutorial.NextStep();
        }


        public void BindTutorial(BaseTutorial tutorial)
        {
            baseTutorial = tutorial;
        }
    }
}
