/*
 * Declares the message classes passed through the Subscribe and Publish hubs of the level,
 * conversation and interview managers. Most are empty markers whose type alone carries the
 * meaning. The rest carry what a handler needs, such as a record, a conversation, a line, an
 * inspect point type or a character id, mostly set through constructors.
 * UIEvent_SecondaryRightPanelSetState, Event_ElectricShock and
 * Event_InterviewChangeHireAndTrashLockStatus have no constructor and are filled with object
 * initializers, as ShockUsed does for the shock event.
 */
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.Document.Fields.Bhv;
using ResumePlease.Interview.InspectPoints;
using UnityEngine;
using GardeRen.Core;

namespace ResumePlease.Interview
{
    public class Event_InterviewIn
    {
    }

    public class Event_InterviewOut
    {
    }

    public class UIEvent_OpenUIPrefab
    {
        public GameObject prefab;

        public UIEvent_OpenUIPrefab(GameObject prefab)
        {
            this.prefab = prefab;
        }
    }

    public class Event_InterviewPuzzleComplete
    {
    }

    public class UIEvent_InterviewLetterBeginDrag
    {
    }

    public class Event_DepartmentMailOptionSelected
    {
        public string mailID;
        public int option;

        public Event_DepartmentMailOptionSelected(string mailID, int option)
        {
            this.mailID = mailID;
            this.option = option;
        }
    }

    public class UIEvent_RefreshDepartmentTask
    {
    }

    public class UIEvent_OnClickNextCharacter
    {
    }

    public class UIEvent_SecondaryRightPanelSetState
    {
        public bool toShow;
        public bool auto;
    }

    public class UIEvent_InterviewShowThanksWarningTip
    {
        public ThanksWarningType type;

        public UIEvent_InterviewShowThanksWarningTip(ThanksWarningType type)
        {
            this.type = type;
        }

        public enum ThanksWarningType
        {
            FaultSelect,
            InConversation
        }
    }


    public class Event_DoSettlement
    {
        public InterviewManager.SettlementModel settlementModel;

        public Event_DoSettlement(InterviewManager.SettlementModel settlementModel)
        {
            this.settlementModel = settlementModel;
        }
    }

    /// <summary>
    /// Published with the interview's record. InspectManager and InterviewElectricContext subscribe
    /// to it on LevelManager and reset their per-interview state, clearing trigger models or
    /// zeroing the shock count.
    /// </summary>
    public class Event_InterviewOperate
    {
        public InterviewRecord record;

        public Event_InterviewOperate(InterviewRecord record)
        {
            this.record = record;
        }
    }

    /// <summary>
    /// InterviewElectricContext publishes this on InterviewManager when a conversation containing
    /// an eletricInspect line finishes.
    /// </summary>
    public class Event_ShowElectricButton
    {
    }

    /// <summary>
    /// InterviewElectricContext publishes this at each interview operate event and after the last
    /// available shock.
    /// </summary>
    public class Event_HideElectricButton
    {
    }

    public class Event_ElectricShock
    {
        /// <summary>
        /// True while a later electric conversation remains for the character, and also on the
        /// fallback path where no conversation was found.
        /// </summary>
        public bool hasNextShock;
    }

    public class Event_SpyCharacter
    {
        public string characterID;

        public Event_SpyCharacter(string characterID)
        {
            this.characterID = characterID;
        }
    }

    public class Event_TriggerInspectPoint
    {
        public InspectPointType pointType;

        public Event_TriggerInspectPoint(InspectPointType pointType)
        {
            this.pointType = pointType;
        }
    }

    public class Event_ActivateInspectPoint
    {
        public InspectPointType pointType;

        public Event_ActivateInspectPoint(InspectPointType pointType)
        {
            this.pointType = pointType;
        }
    }

    public class Event_ChangeWaitingInspectPoint
    {
        public InspectPointType pointType;

        public Event_ChangeWaitingInspectPoint(InspectPointType pointType)
        {
            this.pointType = pointType;
        }
    }

    public class Event_InterviewChangeHireAndTrashLockStatus
    {
        public bool inLock;
    }

    public class Event_DeActivateInspectPoint
    {
        public InspectPointType pointType;

        public Event_DeActivateInspectPoint(InspectPointType type)
        {
            pointType = type;
        }
    }

    public class Event_DestoryInspectPoint
    {
        public InspectPointType pointType;

        public Event_DestoryInspectPoint(InspectPointType type)
        {
            pointType = type;
        }
    }

    /// <summary>
    /// InterviewElectricContext reads line.eletricInspect from this to decide whether the button
    /// appears when the conversation ends.
    /// </summary>
    public class Event_PlayConversationLine
    {
        public ConversationLine line;

        public Event_PlayConversationLine(ConversationLine line)
        {
            this.line = line;
        }
    }


    public class Event_UnlockNextButton
    {
    }

    public class Event_InterviewCharacterOut
    {
    }

    public class Event_CharacterEntityIn
    {
    }

    public class Event_CharacterEntityOut
    {
    }


    /// <summary>
    /// Start and finish bracket one conversation. InterviewElectricContext clears its flag on start
    /// and decides on finish whether to show the shock button.
    /// </summary>
    public class Event_ConversationStart
    {
        public ConversationConfig conversation;

        public Event_ConversationStart(ConversationConfig conversation)
        {
            this.conversation = conversation;
        }
    }

    public class Event_ConversationFinish
    {
        public ConversationConfig conversation;

        public Event_ConversationFinish(ConversationConfig conversation)
        {
            this.conversation = conversation;
        }
    }
}
