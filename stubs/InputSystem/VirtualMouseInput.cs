// Stand-in for the Input System package's VirtualMouseInput: while enabled it adds a Mouse device named
// "VirtualMouse" (removed again when disabled). Driving it from a gamepad stick is not done.

namespace UnityEngine.InputSystem.UI
{
    public class VirtualMouseInput : MonoBehaviour
    {
        [SerializeField] private RectTransform m_CursorTransform;
        private Mouse m_VirtualMouse;

        public RectTransform cursorTransform { get => m_CursorTransform; set => m_CursorTransform = value; }
        public Mouse virtualMouse => m_VirtualMouse;

        protected void OnEnable()
        {
            if (m_VirtualMouse == null) m_VirtualMouse = InputSystem.AddDevice<Mouse>("VirtualMouse");
            else if (!m_VirtualMouse.added) InputSystem.AddDevice(m_VirtualMouse);
        }

        protected void OnDisable()
        {
            if (m_VirtualMouse != null && m_VirtualMouse.added) InputSystem.RemoveDevice(m_VirtualMouse);
        }
    }
}
