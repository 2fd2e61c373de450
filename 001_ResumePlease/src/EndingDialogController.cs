/*
 * Runs an ending dialog scene on top of the singleton DialogSystemManager. OnEnable subscribes to
 * the manager's label, selector, completion and node-entry callbacks and then starts the graph.
 * OnDisable unsubscribes and stops the running coroutines. Label nodes are typed out by a
 * coroutine and then wait for a click or Space, which TryNextLabel turns into either finishing the
 * typing or advancing the graph. Selector nodes show up to two option buttons whose presses map
 * back to the manager's option indices. The flags _inLabelNode, _inSelectorNode and
 * _dialogCompleted decide which input is accepted at each stage, and one extra click after
 * completion reveals the ending objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ResumePlease.UI.CGPanel;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using GardeRen.Core.Singletons;
using GardeRen4unity;
using GardeRen4unity.DialogSystem;
using GardeRen4unity.Localization;

public class EndingDialogController : MonoBehaviour, IPointerClickHandler
{
    [Header("UI")]
    public TextMeshProUGUI talkingText;

    public TypewriterEffectUI typewriter;
    public GameObject onCompleteObject;
    public Image cgSpriteRenderer;

    [Header("CG Fade")]
    public float cgFadeDuration = 1f;

    public bool useUnscaledTime = true;

    [Header("Dialog")]
    public DialogSystemNodeGraph dialogGraph;

    /// <summary>
    /// When true, the first click after completion activates nonESObject instead of fading the CG
    /// out and then showing esClickNextObject.
    /// </summary>
    public bool BE;
    public GameObject nonESObject;
    public GameObject esClickNextObject;

    [Header("Selector Buttons")]
    public GameObject selectorRoot;

    public Button optionButton1;
    public Button optionButton2;
    public TextMeshProUGUI optionButton1Text;
    public TextMeshProUGUI optionButton2Text;
    public Button toEndInterviewBtn;

    // label/typewriter 状态
    private bool _inLabelNode;

    /// <summary>
    /// Set only by OnComplete and reset by StartDialog; while it is true, TryNextLabel never
    /// advances the graph and only handles the single post-complete click.
    /// </summary>
    private bool _dialogCompleted;
    /// <summary>
    /// Armed by OnComplete and cleared by the first click after it, so the ending branch in
    /// TryNextLabel runs once; later clicks just return.
    /// </summary>
    private bool _waitingPostCompleteClick;
    /// <summary>
    /// Non-null while PlayLabelTypewriter is still preparing the localized text, and TryNextLabel
    /// rejects input during that time so a click cannot advance before typing starts.
    /// </summary>
    private Coroutine _playLabelCo;
    private Coroutine _showESClickNextCo;

    /// <summary>
    /// Created lazily by EnsureCGHelper and only when cgSpriteRenderer is set, so every use below
    /// is preceded by EnsureCGHelper behind a cgSpriteRenderer check.
    /// </summary>
    private CGHelper _cgHelper;

    // selector 状态
    private bool _inSelectorNode;

    /// <summary>
    /// Options of the current selector node: a button position indexes this list, and the option's
    /// own index field is what goes to the manager.
    /// </summary>
    private List<DialogSystemSelectorOption> _currentOptions;

    // ==================== 初始化 ====================

    void Awake()
    {
        // Falls back to a TypewriterEffectUI on the text object; if there is still none, labels
        // are shown all at once.
        if (typewriter == null && talkingText != null)
        {
            typewriter = talkingText.GetComponent<TypewriterEffectUI>();
        }

        // 把两个按钮的 OnClick 也绑定到 SelectOption，和 XInterview 中的 A/D 一致
        if (optionButton1 != null)
        {
            // Dropping any listeners already on the button leaves SelectOption(0) as the only
            // handler; the two buttons below follow the same pattern.
            optionButton1.onClick.RemoveAllListeners();
            optionButton1.onClick.AddListener(() => { SelectOption(0); });
        }

        if (optionButton2 != null)
        {
            optionButton2.onClick.RemoveAllListeners();
            optionButton2.onClick.AddListener(() => { SelectOption(1); });
        }

        if (toEndInterviewBtn != null)
        {
            toEndInterviewBtn.onClick.RemoveAllListeners();
            // GameManager takes over, and deactivating this object runs OnDisable, which
            // unsubscribes from the manager.
            toEndInterviewBtn.onClick.AddListener(() => { ToEndInterview(); });
        }

        EnsureCGHelper();
    }

    private void ToEndInterview()
    {
        SingletonEntity<ResumePlease.GameManager>.Instance.ToEndInterview();
        gameObject.SetActive(false);
    }
    void OnEnable()
    {
        // 绑定回调
        SingletonEntity<DialogSystemManager>.Instance.playLabelCallback += OnPlayLabel;
        SingletonEntity<DialogSystemManager>.Instance.playSelectorCallback += OnPlaySelector;
        SingletonEntity<DialogSystemManager>.Instance.dialogCompleteCallback += OnComplete;

        // CG 相关（可选）
        SingletonEntity<DialogSystemManager>.Instance.enterNodeCallback += NodeEntered;
        // 开始对话
        StartDialog();
    }

    void OnDisable()
    {
        // 取消绑定，避免重复绑定和多次触发
        if (SingletonEntity<DialogSystemManager>.HasInstance())
        {
            SingletonEntity<DialogSystemManager>.Instance.enterNodeCallback -= NodeEntered;
            SingletonEntity<DialogSystemManager>.Instance.playLabelCallback -= OnPlayLabel;
            SingletonEntity<DialogSystemManager>.Instance.playSelectorCallback -= OnPlaySelector;
            SingletonEntity<DialogSystemManager>.Instance.dialogCompleteCallback -= OnComplete;
        }

        if (_playLabelCo != null)
        {
            StopCoroutine(_playLabelCo);
            _playLabelCo = null;
        }

        if (_showESClickNextCo != null)
        {
            StopCoroutine(_showESClickNextCo);
            _showESClickNextCo = null;
        }

        // Also halts any CG fade that is still running, for example one started by
        // ShowESClickNextObject.
        _cgHelper?.Stop();

        if (typewriter != null)
        {
            typewriter.StopTyping();
        }
    }

    // ==================== 对话控制 ====================

    void StartDialog()
    {
        gameObject.SetActive(true);

        // 初始化 UI 状态
        if (talkingText != null)
        {
            talkingText.text = "";
        }

        if (onCompleteObject != null)
        {
            onCompleteObject.SetActive(false);
        }

        if (nonESObject != null)
        {
            nonESObject.SetActive(false);
        }

        if (esClickNextObject != null)
        {
            esClickNextObject.SetActive(false);
        }

        if (selectorRoot != null)
        {
            selectorRoot.SetActive(false);
        }

        if (optionButton1 != null)
        {
            optionButton1.gameObject.SetActive(false);
        }

        if (optionButton2 != null)
        {
            optionButton2.gameObject.SetActive(false);
        }

        if (typewriter != null)
        {
            typewriter.StopTyping();
        }

        if (cgSpriteRenderer != null)
        {
            EnsureCGHelper();
            // The CG is made fully opaque again, undoing a fade-out from an earlier run.
            _cgHelper.ResetAlphaToOpaque();
        }

        _inLabelNode = false;
        _dialogCompleted = false;
        _waitingPostCompleteClick = false;

        _inSelectorNode = false;
        _currentOptions = null;

        // All flags are reset before the graph starts, because the manager's callbacks set these
        // same flags.
        SingletonEntity<DialogSystemManager>.Instance.StartDialog(dialogGraph, true);
    }

    void Update()
    {
        // 仅在 label 节点时，按 Space 相当于点击鼠标
        if (InputCompat.GetKeyDown(Key.Space))
        {
            // Space goes through the same gate as a pointer click, so it is ignored in selector
            // nodes and while a label is still being prepared.
            TryNextLabel();
        }
    }

    /// <summary>
    /// 点击 DialogCanvas 区域回调（用于顺序裁决）：
    /// - label 节点：fill 进行中 => 补全；否则 => NextNode
    /// - selector 节点：忽略点击
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        TryNextLabel();
    }

    public void TryNextLabel()
    {
        // In selector nodes the graph only advances through the option buttons and SelectOption.
        if (_inSelectorNode)
        {
            // selector 阶段，点击不推进，只能点按钮
            return;
        }

        if (_dialogCompleted)
        {
            // Example with BE false: the first click after OnComplete clears this flag and starts
            // the CG fade, and a second click finds the flag false and returns without doing
            // anything.
            if (_waitingPostCompleteClick)
            {
                _waitingPostCompleteClick = false;
                if (BE)
                {
                    nonESObject.SetActive(true);
                    return;
                }

                _showESClickNextCo = StartCoroutine(ShowESClickNextObject());
            }

            return;
        }

        // Ignores input outside label nodes and while PlayLabelTypewriter has not yet cleared
        // _playLabelCo, which happens once typing has begun.
        if (!_inLabelNode || (_playLabelCo != null && talkingText != null))
            return;

        // On a label, the first click completes the typing and the next click advances the graph.
        if (typewriter != null && typewriter.IsTyping)
        {
            typewriter.ShowFullText();
        }
        else
        {
            // NextNode 只响应一次，所以加判断
            _inLabelNode = false;
            // _inLabelNode is cleared before NextNode, so repeated clicks are dropped until
            // OnPlayLabel marks the next label.
            SingletonEntity<DialogSystemManager>.Instance.NextNode();
        }
    }

    // CG 稳定: use helper
    void NodeEntered(DialogSystemNode node)
    {
        // Only SwitchCGSpriteActionNode changes the CG; the sprite swap itself is done by the
        // helper.
        if (node is SwitchCGSpriteActionNode n && cgSpriteRenderer != null)
        {
            EnsureCGHelper();
            _cgHelper.SwitchSprite(n.cgSprite);
        }
    }

    // label 节点：typewriter 同 XInterview.PlayLabelTypewriter
    void OnPlayLabel(int talkingIndex, LocalizationLabel1 label, object[] args = null)
    {
        // Entering a label also clears the selector state, through HideSelectorButtons.
        _inLabelNode = true;
        _inSelectorNode = false;

        HideSelectorButtons();

        // A new label cancels an unfinished preparation coroutine from the previous label, so two
        // coroutines never write talkingText at once.
        if (_playLabelCo != null)
        {
            StopCoroutine(_playLabelCo);
            _playLabelCo = null;
        }

        _playLabelCo = StartCoroutine(PlayLabelTypewriter(label));
    }

    // selector 节点：像 XInterview.OnPlaySelector 一样只显示按钮，不打字
    void OnPlaySelector(List<DialogSystemSelectorOption> options)
    {
        _inLabelNode = false;
        _inSelectorNode = true;

        // Kept until SelectOption or HideSelectorButtons clears it.
        _currentOptions = options;

        // 把上一个 label 打字动画补全（万一）
        if (typewriter != null && typewriter.IsTyping)
        {
            // Completes text left typing from the previous label, so it is fully visible behind
            // the choices.
            typewriter.ShowFullText();
        }

        ShowSelectorButtons(options);
    }

    // ==================== Selector UI（同 XInterview） ====================

    void ShowSelectorButtons(List<DialogSystemSelectorOption> options)
    {
        if (selectorRoot != null)
        {
            selectorRoot.SetActive(true);
        }

        // Both buttons are hidden first and then shown by option count: with one option only
        // button 1 appears, and with three or more only the first two can be chosen.
        if (optionButton1 != null)
        {
            optionButton1.gameObject.SetActive(false);
        }

        if (optionButton2 != null)
        {
            optionButton2.gameObject.SetActive(false);
        }

        // With a null list the root is shown without any buttons.
        if (options == null)
            return;

        if (options.Count > 0 && optionButton1 != null)
        {
            optionButton1.gameObject.SetActive(true);
            if (optionButton1Text != null)
            {
                optionButton1Text.SetLocalizationFont();
                optionButton1Text.SetLocalizationLabel(options[0].label);
            }
        }

        if (options.Count > 1 && optionButton2 != null)
        {
            optionButton2.gameObject.SetActive(true);
            if (optionButton2Text != null)
            {
                optionButton2Text.SetLocalizationFont();
                optionButton2Text.SetLocalizationLabel(options[1].label);
            }
        }
    }

    void HideSelectorButtons()
    {
        if (selectorRoot != null)
        {
            selectorRoot.SetActive(false);
        }

        if (optionButton1 != null)
        {
            optionButton1.gameObject.SetActive(false);
        }

        if (optionButton2 != null)
        {
            optionButton2.gameObject.SetActive(false);
        }

        // Hiding also clears the selector state, so TryNextLabel accepts input again once a label
        // arrives.
        _inSelectorNode = false;
        _currentOptions = null;
    }

    /// <summary>
    /// 选中某一个 selector 分支（按钮 index 0 / 1），通知 manager 走对应出口
    /// </summary>
    void SelectOption(int buttonIndex)
    {
        // Ignores presses when no selector is active or the button has no matching option, for
        // example button 2 on a one-option node.
        if (_currentOptions == null)
            return;

        if (buttonIndex < 0 || buttonIndex >= _currentOptions.Count)
            return;

        // A button's position and the option's index can differ; the manager always receives the
        // option's own index.
        var optionIndex = _currentOptions[buttonIndex].index;

        // Hiding first clears _currentOptions, so a second press is ignored before the manager
        // moves on.
        HideSelectorButtons();
        SingletonEntity<DialogSystemManager>.Instance.SelectOption(optionIndex);
    }

    // ==================== label 打字机动画 ====================

    IEnumerator PlayLabelTypewriter(LocalizationLabel1 label)
    {
        if (talkingText == null)
            yield break;

        if (typewriter != null)
            typewriter.StopTyping();

        // The text is hidden while the localized label is applied, so the full line does not flash
        // before typing.
        var oldAlpha = talkingText.alpha;
        talkingText.alpha = 0f;

        // 先拿到最终要显示的文字
        talkingText.SetLocalizationFont();
        talkingText.SetLocalizationLabel(label);
        // talkingText.text is read one frame after the label is set; during that frame
        // _playLabelCo is still set, so TryNextLabel ignores input.
        yield return null;
        var fullText = talkingText.text;

        talkingText.text = "";
        talkingText.alpha = oldAlpha;

        // 打字机效果
        if (typewriter != null)
        {
            typewriter.PlayText(fullText);
        }
        else
        {
            talkingText.text = fullText;
        }

        // 协程本身结束，但 label 仍然等 TryNextLabel 调 NextNode
        _playLabelCo = null;
    }

    // ==================== 对话完成 ====================

    void OnComplete()
    {
        _inLabelNode = false;
        _inSelectorNode = false;

        _dialogCompleted = true;

        HideSelectorButtons();

        if (typewriter != null && typewriter.IsTyping)
        {
            typewriter.ShowFullText();
        }

        if (onCompleteObject != null)
        {
            onCompleteObject.SetActive(true);
        }

        // Armed last, so the next click or Space runs the ending branch of TryNextLabel.
        _waitingPostCompleteClick = true;
    }

    IEnumerator ShowESClickNextObject()
    {
        // Without a CG image, the object appears at once with no fade.
        if (cgSpriteRenderer == null)
        {
            esClickNextObject.SetActive(true);
            _showESClickNextCo = null;
            yield break;
        }

        EnsureCGHelper();

        bool completed = false;
        // FadeOut signals the end through its callback, and the loop below checks for it once per
        // frame.
        _cgHelper.FadeOut(() => { completed = true; });

        while (!completed)
        {
            yield return null;
        }

        esClickNextObject.SetActive(true);
        _showESClickNextCo = null;
    }

    /// <summary>
    /// Can be called any number of times: it creates at most one helper per controller and does
    /// nothing while cgSpriteRenderer is unset.
    /// </summary>
    void EnsureCGHelper()
    {
        if (cgSpriteRenderer == null)
            return;
        if (_cgHelper == null)
        {
            _cgHelper = new CGHelper(this, cgSpriteRenderer);
        }
    }
}
