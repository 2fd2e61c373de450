/*
 * Runs the interview scene's pause menu and a click-away close area for its secondary panels.
 * Awake hooks the Pause input action and the three buttons, and OnDestroy removes the input
 * handler again. The pause key first closes a secondary panel when exactly one is showing, and
 * only otherwise toggles pause. Pause and Resume change Time.timeScale and the Interview input map
 * together. Update keeps rightCloseArea active only while the right panel shows alone.
 */
using ResumePlease;
using ResumePlease.DormSystem;
using ResumePlease.Interview; 
using ResumePlease.UI.Interview.SecondaryPanel;
using ResumePlease.UI;
using UnityEngine;
using UnityEngine.Serialization;
using GardeRen.Core.Singletons;
using GardeRen4unity;
using UnityEngine.UI;
using UnityEngine.InputSystem;

public class PausedMenuInterview : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance and any script reading PausedMenuInterview.GameIsPaused share one
    /// flag.
    /// </summary>
    public static bool GameIsPaused = false;
    
    public GameObject PausedMenuUI;
    public SecondaryPanelUI secondaryPanelUI;

    private InputAction _pauseAction;

    [Header("Right Close Area")]
    public RectTransform rightCloseArea;     // The invisible area we enable/disable
  
    [SerializeField] private Button backToMainMenuBtn;
    [SerializeField] private Button resumeBtn;
    [SerializeField] private Button settingBtn;
    
    [SerializeField] GameObject settingGameobj;             

    private void Awake()
    {
        _pauseAction = SingletonGlobalBehaviour<GameInputController>.Instance.PlayerInput.UI.Pause;
        
        if (_pauseAction != null)
        {
            _pauseAction.performed += OpenPause;
        }
        
        backToMainMenuBtn.onClick.AddListener(BackToMainMenu);
        resumeBtn.onClick.AddListener(Resume);
        settingBtn.onClick.AddListener(()=>{settingGameobj.SetActive(true);});    
    }
    
    private void OnDestroy()
    {
        // The handler is removed so the input action no longer calls OpenPause after this object
        // is gone.
        if (_pauseAction != null)
        {
            _pauseAction.performed -= OpenPause;
        }
    }

    void OpenPause(InputAction.CallbackContext context)
    {
        // If exactly one panel is up, close the panels; otherwise toggle pause
        bool hasLeft  = secondaryPanelUI && secondaryPanelUI.IsLeftPanelShowing();
        bool hasRight = secondaryPanelUI && secondaryPanelUI.IsRightPanelShowing();

        // XOR is true for left-only or right-only and false for both or neither; with both or
        // neither showing, the key toggles pause instead.
        if (hasLeft ^ hasRight)
        {
            ResumePlease.Interview.InterviewManager.Instance.Publish(
                new UIEvent_SecondaryRightPanelSetState { toShow = false });

            // Hides both panels here, while the event published above tells other listeners the
            // right panel is closing.
            secondaryPanelUI.SetPanelState(false,false);
            return;
        }
        
        if (GameIsPaused)
        {
            Resume();
        }
        else
        {
            Pause();
        }
    }
    
    void Update()
    {
        // Only allow "click to close right list" when right is showing AND left is hidden
        if (ShouldCloseRightOnly())
        {
            // Enable the close-area MaskPanel when the right list is shown
            if (rightCloseArea != null && !rightCloseArea.gameObject.activeSelf)
            {
                rightCloseArea.gameObject.SetActive(true);
            }

            // Closes right list when the pointer clicks inside rightCloseArea
            if (rightCloseArea != null && rightCloseArea.gameObject.activeSelf && InputCompat.LeftClickDown() && ClickedInsideRightCloseArea())
            {
                // Closing both panels makes ShouldCloseRightOnly false, so from the next frame the
                // else branch keeps the area off.
                secondaryPanelUI.SetPanelState(false, false);
                rightCloseArea.gameObject.SetActive(false);   // keep this close-area off when not needed
            }
            
           
        }
        else
        {
            // Ensure the close-area is off when list is hidden or left is showing
            if (rightCloseArea != null && rightCloseArea.gameObject.activeSelf)
            {
                rightCloseArea.gameObject.SetActive(false);
            }
        }
    }
    
    private bool ShouldCloseRightOnly()
    {
        bool hasLeft  = secondaryPanelUI.IsLeftPanelShowing();
        bool hasRight = secondaryPanelUI.IsRightPanelShowing();
        return !hasLeft && hasRight; // 只有右侧显示时才允许
    }

    private bool ClickedInsideRightCloseArea()
    {
        if (rightCloseArea == null) return false;
        // If your Canvas is Screen Space - Overlay, pass null for camera.
        return RectTransformUtility.RectangleContainsScreenPoint(rightCloseArea, InputCompat.PointerPos());
    }

    public void Resume()
    {
        PausedMenuUI.SetActive(false);
        Time.timeScale = 1f;
        GameIsPaused = false;
        SingletonGlobalBehaviour<GameInputController>.Instance.PlayerInput.Interview.Enable();
    }

    public void Pause()
    {
        // The settings panel is closed first so the pause menu always opens without it.
        settingGameobj.SetActive(false);
        PausedMenuUI.SetActive(true);
        // A time scale of 0 freezes scaled time until Resume sets it back to 1.
        Time.timeScale = 0f;
        GameIsPaused = true;
        // Disabling the Interview map stops interview controls while paused; Resume re-enables it.
        SingletonGlobalBehaviour<GameInputController>.Instance.PlayerInput.Interview.Disable();
    }
    
    public void QuitGame()
    {
        Application.Quit();
    }

    void BackToMainMenu()
    {
        // Resume runs first so the time scale, the pause flag and the Interview map are back to
        // normal before leaving.
        Resume();

        // With an InterviewManager present the GameManager handles the return; otherwise the Game
        // scene is loaded by name, with callbacks that push the Start panel and destroy the
        // DormContext instance.
        if (SingletonEntity<InterviewManager>.HasInstance())
        {
            SingletonEntity<GameManager>.Instance.ToMainMenu();
        }
        else
        {
            SingletonEntity<GameSceneManager>.Instance.LoadScene("Game", () =>
            {
                SingletonEntity<GameUIManager>.Instance.PushPanel(UIPanelEnum.Start);
            }, () =>
            {
                SingletonEntity<DormContext>.DestroyInstance();
            });
        }
    }
}
