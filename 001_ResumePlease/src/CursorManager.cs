/*
 * Picks the cursor image for the current inspect state and scales it to a size based on the screen
 * resolution. With keyboard and mouse it sets that image as a software OS cursor; with a gamepad
 * it shows it on a UI image that follows a VirtualMouseInput. Update calls UpdateCursor every
 * frame, but the work is skipped unless the source texture or pixel size changed, and scaled
 * textures are cached. When GameInputController reports a change of device kind, the joystick flag
 * changes. Together with SetVimCursorState, that flag decides whether the virtual mouse is active,
 * is the preferred mouse and keeps the OS cursor confined. LateUpdate pulls the virtual mouse back
 * inside the canvas bounds.
 */
using System.Collections.Generic;
using ResumePlease;
using ResumePlease.Cursors;
using ResumePlease.Interview;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.LowLevel;
using UnityEngine.InputSystem.UI;
using UnityEngine.UI;
using GardeRen.Core.Singletons;
using GardeRen4unity;

public class CursorManager : MonoBehaviour
{
    private const float stickDeadZone = 0.1f;
    private const float triggerThreshold = 0.1f;
    private const float mouseMoveThreshold = 0.5f;
    /// <summary>
    /// cursorPixelSize is measured against this 1920x1080 reference; GetCurrentCursorPixelSize
    /// scales it by the smaller axis ratio.
    /// </summary>
    private const float referenceResolutionWidth = 1920f;
    private const float referenceResolutionHeight = 1080f;

    public static CursorManager Instance;
    /// <summary>
    /// Filled in Awake with one entry per InspectState used here; UpdateCursor looks modes up by
    /// the state InspectManager reports.
    /// </summary>
    Dictionary<InspectState, RsCursorMode> cursorModes = new Dictionary<InspectState, RsCursorMode>();
    /// <summary>
    /// For each mode, Awake takes the first entry whose mode field matches that state.
    /// </summary>
    public List<ModeCursorInfo> modeCursorInfos;
    public int cursorPixelSize = 30;
    /// <summary>
    /// Keyed by source texture and target size. Entries stay for the manager's lifetime, so every
    /// distinct size reached by resizing adds one more texture.
    /// </summary>
    readonly Dictionary<(Texture2D src, int size), (Texture2D tex, Vector2 hotspot)> _cursorCache = new();
    private bool _isUsingJoystick;
    private bool _vmienable;
    [SerializeField] VirtualMouseInput vmi;
    [SerializeField] Image virtualMouseImage;
    /// <summary>
    /// Together with _lastAppliedCursorPixelSize, this records the last cursor applied. Setting
    /// them to null and 0 forces the next UpdateCursor to reapply even when the texture is
    /// unchanged.
    /// </summary>
    private Texture2D _lastSrcCursorTex;
    private int _lastAppliedCursorPixelSize;
    /// <summary>
    /// The real mouse found in Awake. It becomes the preferred mouse whenever the virtual mouse is
    /// hidden.
    /// </summary>
    private Mouse _keyboardMouse;
    private bool _skipMouseMoveDetectionFrame;
    private Vector2 _lastMousePos;
    /// <summary>
    /// Lock state saved when confining starts, so it can be restored afterwards.
    /// _isConfineCursorByVmi makes that save happen only once per confine.
    /// </summary>
    private CursorLockMode _lastCursorLockState;
    private bool _isConfineCursorByVmi;


    void Awake()
    {
        // The first instance survives scene loads; any later duplicate destroys its own
        // GameObject.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            cursorModes = new Dictionary<InspectState, RsCursorMode>();
            cursorModes[InspectState.Basic] = new BasicCursorMode()
            {
                modeCursorInfo = modeCursorInfos.Find(info => info.mode == InspectState.Basic)
            };
            cursorModes[InspectState.QA] = new QACursorMode()
            {
                modeCursorInfo = modeCursorInfos.Find(info => info.mode == InspectState.QA)
            };
            cursorModes[InspectState.Score] = new ScoreBasicCursorMode()
            {
                modeCursorInfo = modeCursorInfos.Find(info => info.mode == InspectState.Score)
            };
            // SPYCheck reuses the basic cursor behaviour, but with its own cursor info.
            cursorModes[InspectState.SPYCheck] = new BasicCursorMode()
            {
                modeCursorInfo = modeCursorInfos.Find(info => info.mode == InspectState.SPYCheck)
            };

            // Skips the device named "VirtualMouse". If several real mice exist, the last one
            // enumerated wins.
            foreach (var device in InputSystem.devices)
            {
                if (device is Mouse mouse && mouse.name != "VirtualMouse")
                    _keyboardMouse = mouse;
            }

            Cursor.visible = true;
            // The virtual mouse stays off until the gamepad is in use and SetVimCursorState(true)
            // has been called.
            vmi.gameObject.SetActive(false);

            InputCompat.SetPreferredMouse(_keyboardMouse);
        }
        else
        {
            Destroy(gameObject);

        }
    }


    void Start()
    {
        cursorModes[InspectState.Basic].UpdateCursor();
        UpdateCursor();
        GameInputController.Instance.OnDeviceKindChanged += OnDeviceKindChanged;
        if (SingletonEntity<GameSettingManager>.HasInstance())
        {
            SingletonEntity<GameSettingManager>.Instance.ResolutionChanged += OnResolutionChanged;
        }
        // Calls the handler once with the current device kind as both values, so joystick state
        // matches the device already in use at startup.
        OnDeviceKindChanged(GameInputController.Instance.CurrentDeviceKind, GameInputController.Instance.CurrentDeviceKind);
    }


    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }

        // Restores any cursor lock state changed for the virtual mouse, so the OS cursor is not
        // left confined.
        ApplyVirtualMouseCursorConfine(false);

        if (SingletonEntity<GameSettingManager>.HasInstance())
        {
            SingletonEntity<GameSettingManager>.Instance.ResolutionChanged -= OnResolutionChanged;
        }

        if (GardeRen4unity.SingletonGlobalBehaviour<GameInputController>.HasInstance())
        {
            GardeRen4unity.SingletonGlobalBehaviour<GameInputController>.Instance.OnDeviceKindChanged -= OnDeviceKindChanged;
        }
    }

    private void OnResolutionChanged(GameResolution resolution, bool fullscreen)
    {
        // A resize keeps the same source texture, so the change check is cleared to force
        // rescaling to the new pixel size.
        _lastAppliedCursorPixelSize = 0;
        _lastSrcCursorTex = null;
        UpdateCursor();
    }

    void OnDeviceKindChanged(InputDeviceKind newValue, InputDeviceKind oldValue)
    {
        if (newValue == InputDeviceKind.Gamepad)
        {
            SetUsingJoystick(true);
        }
        else
        {
            SetUsingJoystick(false);
        }
    }

    void UpdateCursor()
    {
        RsCursorMode rsCursorMode;
        // With no InterviewManager, the Basic mode is used; otherwise the mode follows
        // InspectManager's current state.
        if (!SingletonEntity<InterviewManager>.HasInstance())
        {
            rsCursorMode = cursorModes[InspectState.Basic];
        }
        else if (!cursorModes.TryGetValue(InspectManager.Instance.InspectState, out rsCursorMode) && rsCursorMode == null)
        {
            throw new System.Exception($"CursorManager 找不到 {InspectManager.Instance.InspectState} 模式的光标配置");
        }
        rsCursorMode.UpdateCursor();

        //这里去获取当前模式的光标
        Texture2D srcCursor = rsCursorMode.GetCurrentCursorTexture();
        if (srcCursor == null)
        {
            return;
        }

        int cursorPixelSize = GetCurrentCursorPixelSize();
        // Skips rescaling and reapplying when neither the image nor the size changed since the
        // last call.
        if (srcCursor == _lastSrcCursorTex && cursorPixelSize == _lastAppliedCursorPixelSize)
        {
            return;
        }
        _lastSrcCursorTex = srcCursor;
        _lastAppliedCursorPixelSize = cursorPixelSize;

        (Texture2D cursor, Vector2 hotspot) = GetScaledCursor(srcCursor, cursorPixelSize);
        // Point filtering keeps the scaled pixel-art edges sharp.
        cursor.filterMode = FilterMode.Point;
        // The virtual image is resized in both input modes, so it already has the right size when
        // the gamepad takes over.
        UpdateVirtualCursorVisualSize(cursorPixelSize);
        // A gamepad shows the mode's sprite on the virtual mouse image. Otherwise the scaled
        // texture becomes a software-rendered OS cursor.
        if (_isUsingJoystick)
        {
            virtualMouseImage.sprite = rsCursorMode.GetCurrentCursorSprite();
        }
        else
        {
            Cursor.SetCursor(cursor, hotspot, CursorMode.ForceSoftware);
        }
    }

    private int GetCurrentCursorPixelSize()
    {
        GetCursorScaleResolution(out float width, out float height);

        // Example: at 1280x720 the scale is min(0.667, 0.667), so 30 becomes 20 pixels. At
        // 2560x1080 the scale is min(1.333, 1) = 1, so the size stays 30. The result is never
        // below 1.
        float scale = Mathf.Min(width / referenceResolutionWidth, height / referenceResolutionHeight);
        return Mathf.Max(1, Mathf.RoundToInt(cursorPixelSize * scale));
    }

    /// <summary>
    /// Fullscreen uses the display's current resolution, and windowed mode uses the resolution
    /// chosen in settings. Without a GameSettingManager it falls back to Screen.width and
    /// Screen.height.
    /// </summary>
    private void GetCursorScaleResolution(out float width, out float height)
    {
        width = Screen.width;
        height = Screen.height;

        if (!SingletonEntity<GameSettingManager>.HasInstance())
        {
            return;
        }

        GameSettingManager settingManager = SingletonEntity<GameSettingManager>.Instance;
        if (settingManager.currentFullscreen)
        {
            Resolution currentResolution = Screen.currentResolution;
            width = currentResolution.width;
            height = currentResolution.height;
            return;
        }

        width = settingManager.currentResolution.width;
        height = settingManager.currentResolution.height;
    }

    private void UpdateVirtualCursorVisualSize(int targetCursorPixelSize)
    {
        RectTransform rectTransform = virtualMouseImage.rectTransform;
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, targetCursorPixelSize);
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, targetCursorPixelSize);
    }

    (Texture2D tex, Vector2 hotspot) GetScaledCursor(Texture2D src, int size)
    {
        var key = (src, size);
        // Returns the stored texture from an earlier call instead of rendering again.
        if (_cursorCache.TryGetValue(key, out var cached))
            return (cached.tex, cached.hotspot);

        // --- 缩放 ---
        Texture2D scaled = ScaleToSquare(src, size);
        // The hotspot is the centre of the source image, scaled into the new size. Example: a
        // 64x64 source at size 30 gives (32,32) * 30/64 = (15,15).
        Vector2 hotspot = new Vector2(src.width * 0.5f, src.height * 0.5f);

        // hotspot 缩放
        Vector2 scaledHotspot = new Vector2(
            hotspot.x * (size / (float)src.width),
            hotspot.y * (size / (float)src.height)
        );

        // 缓存
        _cursorCache[key] = (scaled, scaledHotspot);
        return (scaled, scaledHotspot);
    }

    /// <summary>
    /// Blits into a temporary render texture and reads the pixels back into a new RGBA32 texture
    /// without mipmaps, giving a readable texture that can be used as a cursor. Sources that are
    /// not square are stretched to size x size. The previously active render texture is restored
    /// before the temporary one is released.
    /// </summary>
    static Texture2D ScaleToSquare(Texture2D src, int size)
    {
        var rt = RenderTexture.GetTemporary(size, size, 0, RenderTextureFormat.ARGB32);
        Graphics.Blit(src, rt);

        var prev = RenderTexture.active;
        RenderTexture.active = rt;

        var tex = new Texture2D(size, size, TextureFormat.RGBA32, false);
        tex.ReadPixels(new Rect(0, 0, size, size), 0, 0);
        tex.Apply();

        RenderTexture.active = prev;
        RenderTexture.ReleaseTemporary(rt);
        return tex;
    }

    void Update()
    {
        UpdateCursor();
    }

    /// <summary>
    /// Repeated calls with the same value do nothing.
    /// </summary>
    public void SetVimCursorState(bool enable)
    {
        if (_vmienable == enable)
        {
            return;
        }
        _vmienable = enable;
        UpdateVmiState();
    }

    /// <summary>
    /// The virtual mouse is shown only when the gamepad is active and it has been enabled. In every
    /// other case the real mouse is preferred and confinement is released.
    /// </summary>
    void UpdateVmiState()
    {
        bool showVirtualMouse = false;
        if (_isUsingJoystick)
        {
            showVirtualMouse = _vmienable;
        }
        vmi.gameObject.SetActive(showVirtualMouse);
        InputCompat.SetPreferredMouse(showVirtualMouse ? vmi.virtualMouse : _keyboardMouse);
        if (showVirtualMouse)
        {
            ApplyVirtualMouseCursorConfine(true);
            // Starts the virtual pointer where the real cursor is, so the pointer does not jump
            // when it appears.
            SetVimCursorScreenPos(_keyboardMouse.position.ReadValue());
        }
        else
        {
            ApplyVirtualMouseCursorConfine(false);
        }
        // 前置避免因为摇杆指针显示移动瞬间产生键鼠指针的瞬移。
        _skipMouseMoveDetectionFrame = showVirtualMouse;

        virtualMouseImage.gameObject.SetActive(showVirtualMouse);
    }

    /// <summary>
    /// The cached cursor state is cleared because gamepad mode applies a sprite, while mouse mode
    /// sets the OS cursor. Each path must be applied fresh after a switch.
    /// </summary>
    private void SetUsingJoystick(bool usingJoystick)
    {
        if (_isUsingJoystick == usingJoystick)
        {
            return;
        }
        _isUsingJoystick = usingJoystick;
        _lastSrcCursorTex = null;
        _lastAppliedCursorPixelSize = 0;
        UpdateVmiState();

        Debug.Log(_isUsingJoystick ? "use joystick" : "use keyboard");
        // The OS cursor is hidden while the gamepad drives the virtual image.
        UnityEngine.Cursor.visible = !_isUsingJoystick;
    }

    private void LateUpdate()
    {
        ClampVirtualMouseToBounds();
    }

    private void ApplyVirtualMouseCursorConfine(bool enable)
    {
        if (enable)
        {
            if (_isConfineCursorByVmi)
            {
                return;
            }

            _lastCursorLockState = Cursor.lockState;
            Cursor.lockState = CursorLockMode.Confined;
            _isConfineCursorByVmi = true;
            return;
        }

        if (!_isConfineCursorByVmi)
        {
            return;
        }

        // Restores the saved state only if the cursor is still Confined, so a lock mode set
        // elsewhere in the meantime is kept.
        if (Cursor.lockState == CursorLockMode.Confined)
        {
            Cursor.lockState = _lastCursorLockState;
        }

        _isConfineCursorByVmi = false;
    }

    /// <summary>
    /// Uses the pixel rect of the root canvas that holds the virtual cursor. If there is no cursor
    /// transform or canvas, it uses the full screen.
    /// </summary>
    private Rect GetVirtualMouseBounds()
    {
        RectTransform cursorTransform = vmi != null ? vmi.cursorTransform : null;
        if (cursorTransform != null)
        {
            Canvas canvas = cursorTransform.GetComponentInParent<Canvas>();
            if (canvas != null)
            {
                Rect pixelRect = canvas.rootCanvas.pixelRect;
                return new Rect(pixelRect.xMin, pixelRect.yMin, pixelRect.width, pixelRect.height);
            }
        }

        return new Rect(0f, 0f, Screen.width, Screen.height);
    }

    private Vector2 ClampCursorScreenPos(Vector2 screenPos)
    {
        Rect bounds = GetVirtualMouseBounds();
        screenPos.x = Mathf.Clamp(screenPos.x, bounds.xMin, bounds.xMax);
        screenPos.y = Mathf.Clamp(screenPos.y, bounds.yMin, bounds.yMax);
        return screenPos;
    }

    private void SyncVirtualCursorTransform(Vector2 screenPos)
    {
        if (vmi?.cursorTransform == null)
        {
            return;
        }

        vmi.cursorTransform.anchoredPosition = screenPos;
    }

    private void ClampVirtualMouseToBounds()
    {
        // Clamping runs only while the virtual mouse is enabled, the gamepad is active and the
        // virtual mouse object is active.
        if (!_vmienable || !_isUsingJoystick || vmi == null || !vmi.gameObject.activeInHierarchy)
        {
            return;
        }

        Mouse virtualMouse = vmi.virtualMouse;
        if (virtualMouse == null)
        {
            return;
        }

        Vector2 currentPos = virtualMouse.position.ReadValue();
        Vector2 clampedPos = ClampCursorScreenPos(currentPos);
        // Movements within a squared distance of 0.001 count as already inside, which avoids
        // writing input state every frame.
        if ((clampedPos - currentPos).sqrMagnitude <= 0.001f)
        {
            return;
        }

        // 直接写入虚拟鼠标状态，避免带增量的位置事件在真机上把边界外坐标“回弹”进界面。
        InputState.Change(virtualMouse.position, clampedPos, InputUpdateType.None);
        InputState.Change(virtualMouse.delta, Vector2.zero, InputUpdateType.None);
        SyncVirtualCursorTransform(clampedPos);
        // Warps the real cursor to the same point, so it matches the virtual pointer when input
        // switches back.
        _keyboardMouse?.WarpCursorPosition(clampedPos);
    }

    void SetCursorScreenPos(Vector2 screenPos)
    {
        // Moves whichever mouse the Input System currently reports as Mouse.current.
        Mouse.current.WarpCursorPosition(screenPos);
    }

    /// <summary>
    /// Does nothing without a virtual mouse. Otherwise it writes the clamped position and a zero
    /// delta, so the move is not read as motion.
    /// </summary>
    private void SetVimCursorScreenPos(Vector2 screenPos)
    {
        Mouse virtualMouse = vmi != null ? vmi.virtualMouse : null;
        if (virtualMouse == null)
        {
            return;
        }

        screenPos = ClampCursorScreenPos(screenPos);
        InputState.Change(virtualMouse.position, screenPos, InputUpdateType.None);
        InputState.Change(virtualMouse.delta, Vector2.zero, InputUpdateType.None);
        SyncVirtualCursorTransform(screenPos);
    }
}
