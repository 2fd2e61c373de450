using GardeRen.Core;
using GardeRen.Core.EventSystem;
using GardeRen.Core.Singletons;
using Event = GardeRen.Core.EventSystem.Event;

namespace ResumePlease
{
    public class GameTimeScaleManager : SingletonEntity<GameTimeScaleManager>
    {
        public bool isDefault;

        public void ResetToDefault()
        {
            if (isDefault)
            {
                return;
            }

            {
                isDefault = true;
                UnityEngine.Time.timeScale = 1;
            }
        }

        public void SetTimeScale(float value)
        {
            if (!isDefault)
            {
                return;
            }

            {
                isDefault = false;
                UnityEngine.Time.timeScale = value;
            }
        }
    }
}
