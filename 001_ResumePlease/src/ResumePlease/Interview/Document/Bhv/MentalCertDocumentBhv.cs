/*
 * Mental certificate document behaviour keyed by its field enum, holding a standard line text,
 * slider, tutorial anchor and maxLength.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ResumePlease.Interview.Document.Bhv
{
    public class MentalCertDocumentBhv : BaseDocumentBhv<MentalCertFieldEnum>
    {
        public TextMeshProUGUI standardLineText;
        public Slider slider;
        public Transform tutorialPoint1;
        public float maxLength = 120f;
    }
}
