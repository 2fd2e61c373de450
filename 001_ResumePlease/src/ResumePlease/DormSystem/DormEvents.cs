/*
 * Event payloads for the dorm: the new money total, the electricity state, the current BI value, a
 * chosen mail option with its index, an acquired item id with its tip flag, and a mail event id.
 */
using ResumePlease.DormSystem.Mail;
using ResumePlease.DormSystem.Bill;

namespace ResumePlease.DormSystem
{
    public class Event_Dorm_MoneyChange
    {
        public int money;
    }

    public class Event_Dorm_ElectricityChange
    {
        public bool electricity;
    }

    public class Event_Dorm_BIChange
    {
        public float value;
    }

    public class Event_Dorm_MailSelectOption
    {
        public MailOptionEntity option;
        public int index;
    }
    
    public class Event_DormGotItem
    {
        public string itemId;
        public bool showTip = true;
    }
    
    public class Event_Dorm_MaillEventTrigger
    {
        public string eventId;
    }
}
