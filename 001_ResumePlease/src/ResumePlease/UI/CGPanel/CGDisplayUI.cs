/*
 * Shows an entry's CG sprites one after another and hides the panel after the last one. ShowCG
 * resets to the first sprite and sets it at once through a CGHelper bound to the panel's Image.
 * After that, Space, the Dialog Next action or a left click each call TryShowNextCG. That method
 * advances with a helper transition and ignores input while a transition is still running.
 * Disabling the panel stops any running transition.
 */
using System;
using ResumePlease.UI.Start;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

namespace ResumePlease.UI.CGPanel
{
    public class CGDisplayUI : MenuUI, IPointerClickHandler
    {
        [SerializeField]
        private Image _cgImage;

        private CGHelper _cgHelper;
        private CGEntry _currentEntry;
        /// <summary>
        /// Index into _currentEntry.cgSprites of the sprite on screen; ShowCG resets it to 0.
        /// </summary>
        private int _currentIndex;

        protected override void Awake()
        {
            base.Awake();
            EnsureCGHelper();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _cgHelper?.Stop();
        }

        private void Update()
        {
            if (InputCompat.GetKeyDown(Key.Space) ||
                GardeRen4unity.SingletonGlobalBehaviour<GameInputController>.Instance.PlayerInput.Dialog.Next
                    .WasPerformedThisFrame())
            {
                TryShowNextCG();
            }
        }

        public void ShowCG(CGEntry entry)
        {
            if (entry == null)
            {
                throw new ArgumentNullException(nameof(entry));
            }

            if (entry.cgSprites == null || entry.cgSprites.Count == 0)
            {
                throw new Exception("CGEntry must contain at least one CG sprite.");
            }

            _currentEntry = entry;
            _currentIndex = 0;

            // ShowCG can be called on an object that was never active, before its Awake has run,
            // so the helper is ensured here too.
            EnsureCGHelper();
            // Stops any transition left from a previous entry before the first sprite is set
            // without one.
            _cgHelper.Stop();
            _cgHelper.SetSpriteImmediate(_currentEntry.cgSprites[_currentIndex]);

            gameObject.SetActive(true);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }

            TryShowNextCG();
        }

        private void TryShowNextCG()
        {
            if (_currentEntry == null)
            {
                return;
            }

            if (_cgHelper.IsTransitioning)
            {
                return;
            }

            // With three sprites, inputs move the index 0→1→2. The next input makes it 3, which
            // reaches Count and hides the panel instead of switching.
            _currentIndex++;
            if (_currentIndex >= _currentEntry.cgSprites.Count)
            {
                gameObject.SetActive(false);
                return;
            }

            _cgHelper.SwitchSprite(_currentEntry.cgSprites[_currentIndex], null);
        }

        private void EnsureCGHelper()
        {
            if (_cgImage == null)
            {
                _cgImage = GetComponent<Image>();
            }

            if (_cgImage == null)
            {
                throw new Exception("CGDisplayUI requires an Image component.");
            }

            if (_cgHelper == null)
            {
                _cgHelper = new CGHelper(this, _cgImage);
            }
        }
    }
}
