/*
 * Panel that runs a console setup step only the first time it is entered, using a flag kept for
 * the panel's lifetime.
 */
using UnityEngine;

namespace ResumePlease.UI
{
    public class CommandLinePanel : GameUIPanelBhv
    {
        /// <summary>
        /// Set after the first OnEnter, so later entries skip the setup.
        /// </summary>
        bool initDebugLogConsole;

        public override void OnEnter(params object[] list)
        {
            base.OnEnter(list);

            if (initDebugLogConsole == false)
            {
                InitDebugLogConsole();
                initDebugLogConsole = true;
            }
        }

        private void InitDebugLogConsole()
        {
        }
    }

}
