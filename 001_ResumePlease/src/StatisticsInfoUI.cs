/*
 * On Awake, reads the saved statistics from GameSaveManager and passes seven of them, converted to
 * strings, as format arguments 0 to 6 to the text's LocalizationTextUIComponent. It then refreshes
 * the localized text and logs the values. GameSaveManager must already exist, and text must carry
 * that component.
 */
using ResumePlease;
using ResumePlease.UI.Common;
using TMPro;
using UnityEngine;
using GardeRen.Core.Singletons;

public class StatisticsInfoUI : MonoBehaviour
{
    public TextMeshProUGUI text;

    void Awake()
    {
        var s = SingletonEntity<GameSaveManager>.Instance.GameData.statistics;
        object[] args = new object[]
        {
            s.totalInterviewCount.ToString(),
            s.hireInteriviewCount.ToString(),
            s.trashInterviewCount.ToString(),
            s.totalFaultInterviewCount.ToString(),
            s.totalElectricInterviewCount.ToString(),
            s.totalEarnedMoney.ToString(),
            s.GetRating().ratingLevel.ToString()
        };
        var uiText = text.GetComponent<LocalizationTextUIComponent>();
        uiText.SetFormatArgs(args);
        uiText.UpdateLocalization();
        Debug.Log($"面试总人数：{s.totalInterviewCount}，录用人数：{s.hireInteriviewCount}，拒绝人数：{s.trashInterviewCount}，工作失误次数：{s.totalFaultInterviewCount}，电击人数：{s.totalElectricInterviewCount}，总共获得工资：{s.totalEarnedMoney}p，最终绩效：{s.GetRating()}");
        Debug.Log(text.text);
        Debug.Log(uiText.label.localizationId);
    }
}
