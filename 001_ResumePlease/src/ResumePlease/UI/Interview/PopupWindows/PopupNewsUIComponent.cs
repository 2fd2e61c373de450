/*
 * Fills a news popup when it wakes. Both date fields show the interview manager's current day, and
 * the first two news entries of the level config go into the two news fields. The requirement text
 * comes from the level config unless the level uses a custom tutorial. Each text field is optional
 * and skipped when unassigned.
 */
using ResumePlease.Interview;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Helpers;
using ResumePlease.Interview.Level;
using TMPro;
using GardeRen.Core;
using UnityEngine;
using UnityEngine.UI;
using GardeRen4unity.Localization;

namespace ResumePlease.UI.Interview.PopupWindows
{
    public class PopupNewsUIComponent : GameUIComponentBhv
    {
        public TextMeshProUGUI date1;
        public TextMeshProUGUI date2;
        public TextMeshProUGUI news1;
        public TextMeshProUGUI news2;

        public TextMeshProUGUI req1;

        public Button arrowButton;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();

            if(date1 != null)
                date1.text = DateTimeHelper.GetDateString(GardeRen.Core.Singletons.SingletonEntity<InterviewManager>.Instance.currentDay);
            if (date2 != null)
                date2.text = DateTimeHelper.GetDateString(GardeRen.Core.Singletons.SingletonEntity<InterviewManager>.Instance.currentDay);
            if (news1 != null)
                news1.text = "";
            if (news2 != null)
                news2.text = "";

            // Entries after the second are ignored; with fewer than two, the unused fields stay
            // blank from the clearing above.
            for (int i = 0; i < LevelManager.Instance.LevelConfig.news.Count; i++)
            {
                LevelNewsConfig config = LevelManager.Instance.LevelConfig.news[i];
                if(i == 0 && news1 != null)
                    news1.text = config.label.Value;
                if(i == 1 && news2 != null)
                    news2.text = config.label.Value;
            }

            if (req1 != null && !LevelManager.Instance.LevelConfig.customTutorial)
                req1.text = LevelManager.Instance.LevelConfig.reqLabel.Value;
        }

        /// <summary>
        /// Removes the popup by destroying its whole object.
        /// </summary>
        public void OnArrowButtonClick()
        {
            Destroy(gameObject);
        }
    }
}
