/*
 * Links one save slot's data scene with its button and button view.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ResumePlease.A02Breakdown
{
    [System.Serializable]
    public class A02SaveData
    {
        public A02DataScene dataScene;
        public Button button;
        public A02SaveButtonView buttonView;
    }
}
