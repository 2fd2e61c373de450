/*
 * Stores the character carried by an interview character-in event when NextCharacter receives one;
 * awake only runs the base behaviour, and destroy does no work.
 */
using ResumePlease.Interview;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Document.Bhv;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ResumePlease.UI.Interview.Components
{
    public class TesterUIComponent : GameUIComponentBhv
    {

        private CharacterEntity character;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
        }

        public override void OnCmpDestroy()
        {
        }

        void NextCharacter(Event_InterviewCharacterIn character)
        {
            this.character = character.character;
        }


    }
}
