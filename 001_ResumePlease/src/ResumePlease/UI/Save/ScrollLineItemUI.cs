/*
 * Stores an arbitrary object on a GameObject; SetData writes it and Data reads it.
 */
using UnityEngine;

namespace ResumePlease.UI.Save
{
    public class ScrollLineItemUI : MonoBehaviour
    {
        [SerializeField] private object _data;

        public object Data => _data;

        public void SetData(object data)
        {
            _data = data;
        }
    }
}
