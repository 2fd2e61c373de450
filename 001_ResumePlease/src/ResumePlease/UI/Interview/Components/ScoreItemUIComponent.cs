/*
 * Displays one score requirement as a single localized-font label; Set stores the requirement and
 * writes its label once, with no later updates.
 */
using DG.Tweening;
using ResumePlease.Interview.Level.Score;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;


namespace ResumePlease.UI.Interview.Components
{
    public class ScoreItemUIComponent : GameUIComponentBhv
    {
        [SerializeField] private TextMeshProUGUI _titleText;
        ScoreRequirement _item;
        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
        }


        public override void OnCmpDestroy()
        {
            base.OnCmpDestroy();
        }

        public void Set(ScoreRequirement item)
        {
            _item = item;
            _titleText.SetLocalizationFont();
            _titleText.text = item.GetLabel();
        }
    }
}
