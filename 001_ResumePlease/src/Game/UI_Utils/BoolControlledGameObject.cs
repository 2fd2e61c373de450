/*
 * Holds a boolean and fires OnTrue or OnFalse each time the state is set. Toggle flips the stored
 * value, which starts false. SetState fires its event even when the new value equals the old one.
 */
using UnityEngine.Events;
namespace Game.UI_Utils
{
    using UnityEngine;

    public class BoolControlledGameObject : MonoBehaviour
    {

        public string Key = "";
        public UnityEvent OnTrue;
        public UnityEvent OnFalse;
        bool _state = false;

        public void SetState(bool state)
        {
            if (state)
            {
                OnTrue?.Invoke();
            }
            else
            {
                OnFalse?.Invoke();
            }

            _state = state;
        }

        public void Toggle()
        {
            SetState(!_state);
        }
    }
}
