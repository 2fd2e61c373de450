/*
 * Singleton entity that attaches an UpdateComponent when it wakes and holds a public
 * commandPanelEnabled flag. Its Update and Destroy overrides only forward to the base class.
 */
using CommandLine;
using UnityEngine;
using GardeRen;
using GardeRen.Core;
using GardeRen.Core.Singletons;

namespace ResumePlease.Commands
{
    public class CommandLineManager: SingletonEntity<CommandLineManager>
    {
        public bool commandPanelEnabled;
        
        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            this.AddComponent<UpdateComponent>();
        }
        

        public override void Update()
        {
            base.Update();
        }

        public override void Destroy()
        {
            base.Destroy();
        }
    }
}
