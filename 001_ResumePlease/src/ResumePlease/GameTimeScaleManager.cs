/*
 * Guards Time.timeScale with a single override. SetTimeScale acts only while the scale is at
 * default, and ResetToDefault restores 1. A second SetTimeScale, say 2 after 0.5, is ignored until
 * a reset.
 */
using GardeRen.Core;
using GardeRen.Core.Singletons;

namespace ResumePlease
{
    public class GameTimeScaleManager : SingletonEntity<GameTimeScaleManager>
    {
        public bool isDefault = true;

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
