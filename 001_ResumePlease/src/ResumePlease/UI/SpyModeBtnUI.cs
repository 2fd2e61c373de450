/*
 * Toggles the inspect state between SPYCheck and Basic when clicked. The button hides itself and
 * registers no click handler when the current level config turns the spy check off.
 */
using ResumePlease.Interview;
using ResumePlease.Interview.Level;
using UnityEngine.UI;
using GardeRen4unity;
using Object = UnityEngine.Object;

namespace ResumePlease.UI
{
    public class SpyModeBtnUI : GameUIComponentBhv
    {
        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            if (!LevelManager.Instance.LevelConfig.enableSpyCheck)
            {
                gameObject.SetActive(false);
                return;
            }
            GetComponent<Button>().onClick.AddListener(OnClick);
        }

        private void OnClick()
        {
            InspectManager.Instance.SetState(InspectManager.Instance.InspectState == InspectState.SPYCheck
                ? InspectState.Basic
                : InspectState.SPYCheck);
        }
    }
}
