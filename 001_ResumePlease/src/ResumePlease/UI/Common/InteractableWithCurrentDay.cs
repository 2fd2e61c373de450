/*
 * Sets the assigned Selectable interactable at Start only once the saved current day reaches
 * dayIndex; with no Selectable assigned it does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ResumePlease.UI.Common
{
    public class InteractableWithCurrentDay : MonoBehaviour
    {
        [SerializeField] Selectable selectable;
        [SerializeField] int dayIndex;
        private void Start()
        {
            if(selectable == null)
            {
                return;
            }
            selectable.interactable = GameSaveManager.Instance.GameData.currentDay >= dayIndex;
        }
    }
}
