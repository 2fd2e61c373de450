/*
 * Base of the cursor modes. A subclass sets _state and then calls UpdateCursor, which maps that
 * state to the matching texture and sprite in modeCursorInfo and records them as the current
 * cursor. Callers read the pair through the two getters, and nothing here applies it to the
 * screen.
 */
using UnityEngine;

namespace ResumePlease.Cursors
{
    [System.Serializable]
    public class RsCursorMode
    {
        /// <summary>
        /// Must be assigned before UpdateCursor runs, because every branch of the switch reads from
        /// it.
        /// </summary>
        public ModeCursorInfo modeCursorInfo;

        protected enum CursorState
        {
            Default,
            CanSelect,
            Click
        }

        protected CursorState _state = CursorState.Default;

        private Texture2D _lastCursorTex;
        private Sprite _lastCursorSprite;

        public virtual void UpdateCursor()
        {
            Texture2D tex = null;
            Sprite sprite = null;
            switch (_state)
            {
                case CursorState.Click:
                    tex = modeCursorInfo.clickCursor;
                    sprite = modeCursorInfo.clickCursorSprite;
                    break;
                case CursorState.CanSelect:
                    tex = modeCursorInfo.canSelectCursor;
                    sprite = modeCursorInfo.canSelectCursorSprite;
                    break;
                case CursorState.Default:
                    tex = modeCursorInfo.defaultCursor;
                    sprite = modeCursorInfo.defaultCursorSprite;
                    break;
                default:
                    tex = modeCursorInfo.defaultCursor;
                    sprite = modeCursorInfo.defaultCursorSprite;
                    break;
            }

            // A state with no texture keeps the previous cursor. For example, a null clickCursor
            // leaves the default image in place while the button is held.
            if (tex == null)
            {
                return;
            }

            // A change is detected by texture alone, so a new sprite paired with an unchanged
            // texture is not picked up.
            if (_lastCursorTex == tex)
            {
                return;
            }

            _lastCursorTex = tex;
            _lastCursorSprite = sprite;
        }

        public Texture2D GetCurrentCursorTexture()
        {
            return _lastCursorTex;
        }

        public Sprite GetCurrentCursorSprite()
        {
            return _lastCursorSprite;
        }
    }
}
