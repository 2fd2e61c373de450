/*
 * Dialog condition node that answers from the saved interview history. Depending on hire, it walks
 * either the hire list or the trash list. It returns true as soon as one listed character has a
 * record whose characterId matches that character's config id and whose Hire or Trash flag,
 * respectively, is set.
 */
using System.Collections.Generic;
using ResumePlease.Interview.Configs;
using ResumePlease.Utils;
using UnityEngine;
using GardeRen.Core.Singletons;
using GardeRen4unity.DialogSystem;
using XNode;

namespace ResumePlease.DialogSystem
{
    [CreateNodeMenu("Core/判断/面试记录判断节点")]
    [NodeWidth(300)]
    public class InterviewDialogSystemConditionNode : DialogSystemBoolConditionNode
    {
        public List<InterviewCharacterSo> hireCharacters;
        public List<InterviewCharacterSo> trashCharacters;
        public bool hire = true;
        
        public override bool GetCondition()
        {
            // Only one list is consulted: with hire true the trash list is ignored, and the
            // reverse. An empty list, or one with no matching record, yields false.
            if (hire)
            {
                foreach (var item in this.hireCharacters)
                {
                    var record = SingletonEntity<GameSaveManager>.Instance.GameData.recordsHistories.Find(item1 => item1.characterId == item.config.GetID() && item1.Hire);
                    if (record != null)
                    {
                        return true;
                    }
                }
            }
            else
            {
                foreach (var item in this.trashCharacters)
                {
                    var record = SingletonEntity<GameSaveManager>.Instance.GameData.recordsHistories.Find(item1 => item1.characterId == item.config.GetID() && item1.Trash);
                    if (record != null)
                    {
                        return true;
                    }
                }
            }
            
            return false;
        }

        /// <summary>
        /// Unity's editor Reset message gives the node this default display name.
        /// </summary>
        private void Reset()
        {
            this.name = "面试记录判断节点";
        }
    }
}
