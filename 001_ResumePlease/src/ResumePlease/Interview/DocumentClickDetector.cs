/*
 * Tracks what the player has selected during an interview: document fields, requirement entries
 * and conversation bubbles, all behind ICanSelectField. Selections live in a first-in-first-out
 * queue of at most two items, with at most one requirement at a time. Clicking a selected item
 * deselects it. Selecting a third item drops the oldest. CorrectSelect tells callers whether the
 * current pair forms a combination they may act on, and the getters pull each kind out of the
 * selection. The selection is cleared whenever a new character comes in or an inspect point fires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.Document.Fields.Bhv;
using ResumePlease.Interview.Level;
using ResumePlease.UI.Interview.Components;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GardeRen.Core;

namespace ResumePlease.Interview
{
    public class DocumentClickDetector : Entity
    {
        private GraphicRaycaster raycaster;

        private PointerEventData pointerEventData;

        private EventSystem eventSystem;

        /// <summary>
        /// Queue order is selection order; the head is the item dropped when a new selection would
        /// exceed maxSelectField.
        /// </summary>
        private Queue<ICanSelectField> _selectParams = new();

        public ICanSelectField[] SelectParams => _selectParams.ToArray();

        public event Action onSelectChanged;

        private const int maxSelectField = 2;

        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            this.AddComponent<UpdateComponent>();
            eventSystem = EventSystem.current;
            LevelManager.Instance.Subscribe<Event_InterviewCharacterIn>(CharacterIn);
            InspectManager.Instance.Subscribe<Event_TriggerInspectPoint>(TriggerInspectPoint);
        }

        private void TriggerInspectPoint(Event_TriggerInspectPoint point)
        {
            Clear();
        }

        private void CharacterIn(Event_InterviewCharacterIn @in)
        {
            Clear();
        }

        public void Clear()
        {
            while (_selectParams.Count > 0)
            {
                _selectParams.Dequeue().DeSelect();
            }
        }

        /// <summary>
        /// Ignored while Enable is false. Otherwise it toggles: an already-selected item is
        /// removed, and the rest keep their order. Any change raises onSelectChanged once.
        /// </summary>
        public void Select(ICanSelectField canSelect)
        {
            if (!Enable)
            {
                return;
            }

            if (_selectParams.Contains(canSelect))
            {
                Queue<ICanSelectField> temp = new Queue<ICanSelectField>();
                while (_selectParams.Count > 0)
                {
                    var item = _selectParams.Dequeue();
                    if (item == canSelect)
                    {
                        continue;
                    }

                    temp.Enqueue(item);
                }

                _selectParams = temp;
                canSelect.DeSelect();
            }
            else
            {
                // A new requirement replaces an existing one rather than sitting next to it.
                // Example: with field F and requirement R1 selected, choosing R2 gives F, R2,
                // without evicting F.
                if (_selectParams.OfType<RequirementUIComponent>().Count() == 1 && canSelect is RequirementUIComponent)
                {
                    _selectParams.OfType<RequirementUIComponent>().FirstOrDefault()?.DeSelect();
                    _selectParams =
                        new Queue<ICanSelectField>(_selectParams.Where(item => !(item is RequirementUIComponent)));
                }

                // Example: with fields A and B selected, choosing C deselects A and leaves B, C.
                if (_selectParams.Count == maxSelectField)
                {
                    _selectParams.Dequeue().DeSelect();
                }

                _selectParams.Enqueue(canSelect);
                canSelect.Select();
            }

            onSelectChanged?.Invoke();
        }

        /// <summary>
        /// Accepts two fields, one requirement with one field, or one requirement with one bubble.
        /// A single item counts only if it is a requirement whose qaRequirement is null. Example: a
        /// field plus a bubble returns false.
        /// </summary>
        public bool CorrectSelect()
        {
            if (_selectParams.Count == 2)
            {
                if (_selectParams.OfType<BaseDocumentFieldBhv>().Count() == 2)
                {
                    return true;
                }

                if (_selectParams.OfType<RequirementUIComponent>().Count() == 1 &&
                    _selectParams.OfType<BaseDocumentFieldBhv>().Count() == 1)
                {
                    return true;
                }

                if (_selectParams.OfType<ConversationBubbleUIComponent>().Count() == 1 &&
                    _selectParams.OfType<RequirementUIComponent>().Count() == 1)
                {
                    return true;
                }
            }
            else if (_selectParams.Count == 1)
            {
                if (_selectParams.OfType<RequirementUIComponent>().Where(item => item.qaRequirement == null)
                        .Count() == 1)
                {
                    return true;
                }
            }

            return false;
        }

        public RequirementUIComponent GetSelectingRequirement()
        {
            if (_selectParams.Count == 0)
            {
                return null;
            }

            return _selectParams.OfType<RequirementUIComponent>().FirstOrDefault();
        }

        /// <summary>
        /// Returns null only for an empty selection; a selection with no fields gives an empty
        /// array, so callers must handle both.
        /// </summary>
        public BaseDocumentFieldBhv[] GetSelectingFields()
        {
            if (_selectParams.Count == 0)
            {
                return null;
            }

            return _selectParams.OfType<BaseDocumentFieldBhv>().ToArray();
        }

        public ConversationBubbleUIComponent GetSelectingConversationBubble()
        {
            if (_selectParams.Count == 0)
            {
                return null;
            }

            return _selectParams.OfType<ConversationBubbleUIComponent>().FirstOrDefault();
        }

        public bool HasSelecting(ICanSelectField param)
        {
            return _selectParams.Contains(param);
        }

        public override void Update()
        {
            base.Update();
        }
    }
}
