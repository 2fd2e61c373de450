/*
 * Button that exists only when the level config enables it. It starts non-interactable, and the
 * interview manager's show and hide electric button events toggle it. A click calls ShockUsed on
 * the interview manager's electric context. Levels without the flag deactivate the object and
 * subscribe to nothing.
 */
using ResumePlease.Interview;
using ResumePlease.Interview.Level;
using UnityEngine.UI;

namespace ResumePlease.UI.Interview.Components
{
    /// <summary>
    /// 电击按钮：角色说出可电击的话后可按，按下电击当前角色
    /// </summary>
    public class ElectricButtonUI : GameUIComponentBhv
    {
        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            if (!LevelManager.Instance.LevelConfig.enableElectricButton)
            {
                gameObject.SetActive(false);
                return;
            }

            var btn = GetComponent<Button>();
            btn.interactable = false;
            btn.onClick.AddListener(() => InterviewManager.Instance.ElectricContext.ShockUsed());
            InterviewManager.Instance.Subscribe<Event_ShowElectricButton>(_ => btn.interactable = true);
            InterviewManager.Instance.Subscribe<Event_HideElectricButton>(_ => btn.interactable = false);
        }
    }
}
