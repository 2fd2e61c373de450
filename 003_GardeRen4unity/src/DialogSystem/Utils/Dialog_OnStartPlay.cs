/*
 * Starts a dialog when the component's Start runs. With utriggerCheck off it plays dialogGraph;
 * with it on, it asks UTriggerManager whether the uTrigger asset's trigger was completed and plays
 * one of two graphs accordingly.
 */
using UnityEngine;
using GardeRen4unity.Configs;
using GardeRen.Core.Singletons;
using GardeRen.UTrigger;
using GardeRen4unity.DialogSystem;

namespace GardeRen4unity.DialogSystem.Utils
{
    public class Dialog_OnStartPlay : MonoBehaviour
    {
        public DialogSystemNodeGraph dialogGraph;

        public bool utriggerCheck;

        public UTriggerSo uTrigger;
        public DialogSystemNodeGraph dialogGraphIfUTriggerCompleted;
        public DialogSystemNodeGraph dialogGraphIfUTriggerNotCompleted;
        private void Start()
        {
            // Every branch clears the temporary variables, because StartDialog's clearTmpVar
            // defaults to true.
            if (utriggerCheck)
            {
                if (SingletonEntity<UTriggerManager>.Instance.WasCompleted(uTrigger.config.GetID()))
                {
                    SingletonEntity<DialogSystemManager>.Instance.StartDialog(dialogGraphIfUTriggerCompleted);

                }
                else
                {
                    SingletonEntity<DialogSystemManager>.Instance.StartDialog(dialogGraphIfUTriggerNotCompleted);

                }
            }
            else
            {
                SingletonEntity<DialogSystemManager>.Instance.StartDialog(dialogGraph);
            }
        }
    }
}
