/*
 * Shows one save slot button's state: whether it can be clicked, a lock overlay, and which
 * disabled sprite to use once the slot is completed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ResumePlease.A02Breakdown
{
    public class A02SaveButtonView : MonoBehaviour
    {
        #region Fields

        [SerializeField]
        private Button _button;

        [SerializeField]
        private GameObject _lockedChild;

        [SerializeField]
        private Sprite _completedDisabledSprite;

        private Sprite _defaultDisabledSprite;

        private bool _inited;

        #endregion

        #region Property

        /// <summary>
        /// Falls back to the Button on the same GameObject when none is assigned.
        /// </summary>
        public Button Button
        {
            get
            {
                if (_button == null) _button = GetComponent<Button>();
                return _button;
            }
        }

        #endregion

        #region Public

        /// <summary>
        /// Runs once and records the button's original disabled sprite, so RefreshState can switch
        /// back to it after using the completed sprite.
        /// </summary>
        public void Init()
        {
            if (_inited) return;
            _inited = true;

            if (_button == null) _button = GetComponent<Button>();
            if (_button != null) _defaultDisabledSprite = _button.spriteState.disabledSprite;
        }

        /// <summary>
        /// The disabled sprite only shows while interactable is false. A completed slot uses
        /// _completedDisabledSprite when one is assigned, and any other locked slot keeps the
        /// original.
        /// </summary>
        public void RefreshState(bool interactable, bool showLockedChild, bool completed)
        {
            Init();

            if (_lockedChild != null) _lockedChild.SetActive(showLockedChild);

            if (_button == null) return;

            var state = _button.spriteState;
            state.disabledSprite = completed && _completedDisabledSprite != null ? _completedDisabledSprite :
                                                                                   _defaultDisabledSprite;
            _button.spriteState = state;
            _button.interactable = interactable;
        }

        #endregion
    }
}
