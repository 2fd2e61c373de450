/*
 * Shows one referral candidate row: the enrolled or not-enrolled sprite chosen by isQualified, the
 * score as text and the character's name. NewSettlementPanel fills its reused rows through
 * SetResult.
 */
using ResumePlease.Interview.Department;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ResumePlease.UI.Settlement
{
    public class PeopleEnrolledUI : GameUIComponentBhv
    {
        [SerializeField] private Sprite enrolledSprite;
        [SerializeField] private Sprite notEnrolledSprite;
        [SerializeField] private Image enrolledResultImage;
        [SerializeField] private TextMeshProUGUI scoreText;
        [SerializeField] private TextMeshProUGUI nameText;

        public void SetResult(InterviewDepartmentTaskProgressSaveData.ReferralCharacter character)
        {
            enrolledResultImage.sprite = character.isQualified ? enrolledSprite : notEnrolledSprite;
            scoreText.text = character.score.ToString();
            nameText.text = character.characterName;
        }
    }
}
