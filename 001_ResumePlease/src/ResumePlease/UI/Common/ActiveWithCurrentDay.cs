/*
 * Hides its GameObject at Start unless the saved current day has already reached the configured
 * day index.
 */
using UnityEngine;

namespace ResumePlease.UI.Common
{
    public class ActiveWithCurrentDay : MonoBehaviour
    {
        [SerializeField] int dayIndex;
        private void Start()
        {
            gameObject.SetActive(GameSaveManager.Instance.GameData.currentDay >= dayIndex);
        }
    }
}
