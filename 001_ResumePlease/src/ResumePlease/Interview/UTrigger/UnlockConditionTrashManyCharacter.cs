/*
 * Declares an unlock condition that holds a list of characters, with progress capped at one. Its
 * ComponentType names UnlockConditionTrashManyCharacterComponent as the runtime component.
 */
using System;
using System.Collections.Generic;
using ResumePlease.Interview.Configs;
using GardeRen.Core;
using GardeRen.UTrigger;

namespace ResumePlease.Interview.UTrigger
{
    [GardeRen.UTrigger.UTriggerCondition(path: "拒绝了多个角色中任意一个")]
    public class UnlockConditionTrashManyCharacter:GardeRen.UTrigger.UTriggerCondition
    {
        public List<InterviewCharacterSo> character;
        public override int MaxProgressCount => 1;

        public override Type ComponentType()
        {
            return typeof(UnlockConditionTrashManyCharacterComponent);
        }

        public override string Label()
        {
            return "因为某个理由录用了某些角色中的任意一个";
        }
    }
}
