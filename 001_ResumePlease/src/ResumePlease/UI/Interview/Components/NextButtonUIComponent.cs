/*
 * Holds an animator and two animation names for the next button and, on awake, registers
 * CharacterIn and CharacterOut with LevelManager for interview character arrival and departure
 * events.
 */
using ResumePlease.Interview;
using ResumePlease.Interview.Level;
using UnityEngine;
using UnityEngine.UI;

namespace ResumePlease.UI.Interview.Components
{
    public class NextButtonUIComponent : GameUIComponentBhv
    {
        public Animator animator;
        public string animationNameSlider;
        public string animationNameEmptySlider;
        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            LevelManager.Instance.Subscribe<Event_InterviewCharacterIn>(CharacterIn);
            LevelManager.Instance.Subscribe<Event_InterviewCharacterOut>(CharacterOut);
        }
        private void CharacterIn(Event_InterviewCharacterIn @in)
        {
            
        }
        private void CharacterOut(Event_InterviewCharacterOut @out)
        {
            
        }
    }
}
