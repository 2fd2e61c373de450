/*
 * Entity that gets an UpdateComponent on Awake and calls Log.ProcessLogs from its Update override.
 */
using GardeRen.Core;


namespace GardeRen.Utils
{
    public class LogManager : Entity
    {
        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            AddComponent<UpdateComponent>();
        }

        public override void Update()
        {
            base.Update();
            Log.ProcessLogs();
        }
    }
}
