/*
 * Defines two attributes that key a class by MailEventEnum, each returning the enum member's name
 * as Id. Also defines a base for mail option configs whose Type comes from the
 * MailEventConfigAttribute on the runtime class.
 */
using System;
using ResumePlease.DormSystem.Config.MailEvent;
using Sirenix.Utilities;
using GardeRen;
using GardeRen.AttributeType;
using GardeRen.ConfigSo;
using GardeRen.Utils;

namespace ResumePlease.DormSystem.Config.MailEvent
{
    public class MailEventConfigAttribute : BaseAttribute
    {
        public MailEventEnum type;

        public MailEventConfigAttribute(MailEventEnum type)
        {
            this.type = type;
        }

        public override string Id()
        {
            return this.type.ToString();
        }
    }
    
    public class MailEventAttribute : BaseAttribute
    {
        public MailEventEnum type;

        public MailEventAttribute(MailEventEnum type)
        {
            this.type = type;
        }

        public override string Id()
        {
            return this.type.ToString();
        }
    }

    public abstract class BaseMailOptionEventConfig
    {
        public MailEventEnum Type
        {
            get
            {
                // The attribute is read from the concrete subclass rather than this base, so each
                // subclass needs MailEventConfigAttribute for Type to have a value.
                return this.GetType().GetCustomAttribute<MailEventConfigAttribute>().type;
            }
        }
    }
}
