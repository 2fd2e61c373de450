/*
 * Shows the player's level, experience progress and position title once on awake. Level and exp
 * come from the save data, and thresholds come from the player level config.
 */
using ResumePlease.Interview.Configs;
using ResumePlease.UI.Interview;
using ResumePlease.Utils;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;

namespace ResumePlease.UI.Interview
{
    public class EXPbarUI : GameUIComponentBhv
    {
        [SerializeField] private TextMeshProUGUI levelText;
        [SerializeField] private Slider expSlider;
        [SerializeField] private TextMeshProUGUI positionText;
        [SerializeField] private TextMeshProUGUI expText;
        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            GameData gameData = SingletonEntity<GameSaveManager>.Instance.GameData;
            levelText.text = gameData.level.ToString();

            // The requirement entry for the current level supplies the divisor: exp 30 with
            // requiredExp 120 puts the slider at 0.25 and the text at "(30/120)".
            PlayerLevelConfig.LevelUpRequirement levelUpRequirement = GameManager.Setting.playerLevelConfig.levelUpRequirements.Find(item => item.level ==gameData.level);
            expSlider.value = (float)gameData.exp / (float)levelUpRequirement.requiredExp;
            expText.text = string.Format("({0}/{1})",gameData.exp, levelUpRequirement.requiredExp);
            // Picks the position with the highest level not above the player's: with positions at
            // levels 1, 3 and 5, a level 4 player gets the level 3 title.
            var pos = GameManager.Setting.playerLevelConfig.positionLevels.Where(item =>item.level <= gameData.level).OrderByDescending(item=>item.level).FirstOrDefault();

            positionText.SetLocalizationLabel(pos.positionName);
        }
    }
}
