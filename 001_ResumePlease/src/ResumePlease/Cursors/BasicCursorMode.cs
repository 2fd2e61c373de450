/*
 * Cursor modes and their per-state artwork. BasicCursorMode chooses only between Default and
 * Click, from the left mouse button. ModeCursorInfo holds the texture and sprite for each of the
 * three states, tagged with an InspectState.
 */
using UnityEngine;

namespace ResumePlease.Cursors
{
    public class BasicCursorMode : RsCursorMode
    {
        public override void UpdateCursor()
        {
            _state = Input.GetMouseButton(0) ? CursorState.Click : CursorState.Default;
            base.UpdateCursor();
        }
    }

    [System.Serializable]
    public class ModeCursorInfo
    {
        public Interview.InspectState mode;
        public Texture2D defaultCursor;
        public Sprite defaultCursorSprite;
        public Texture2D canSelectCursor;
        public Sprite canSelectCursorSprite;
        public Texture2D clickCursor;
        public Sprite clickCursorSprite;
    }
}
