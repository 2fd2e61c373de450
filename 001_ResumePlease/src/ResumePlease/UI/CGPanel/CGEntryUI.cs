/*
 * Shows one CG thumbnail with lock and unlock overlays. SetCG fills it in, and a click reaches the
 * supplied action only when the entry is unlocked.
 */
using UnityEngine;
using UnityEngine.UI;
namespace ResumePlease.UI.CGPanel
{
    public class CGEntryUI : MonoBehaviour
    {
        private bool _isLocked = true;
        [SerializeField] private Image _cgImage;
        [SerializeField] private Button _cgButton;
        [SerializeField] private GameObject _lockObject;
        [SerializeField] private GameObject _unlockObject;
        private System.Action _onClickAction;
        private void Awake()
        {
            _cgButton.onClick.AddListener(() =>
            {
                // A locked entry swallows the click, so it never opens its CG.
                if (_isLocked)
                {
                    return;
                }
                _onClickAction?.Invoke();
            });
        }

        public void SetCG(bool islocked, Sprite cgSprite, System.Action onClickAction)
        {
            _isLocked = islocked;
            _lockObject.SetActive(islocked);
            _unlockObject.SetActive(!islocked);
            _cgImage.sprite = cgSprite;
            // Replaces any earlier action. The listener added in Awake reads this field when the
            // click happens.
            _onClickAction = onClickAction;
        }
    }
}
