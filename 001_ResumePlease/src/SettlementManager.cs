/*
 * Reveals a configured list of UI objects one after another and lets a click jump straight to the
 * finished state. Start hides every element, and if playOnStart is set it calls StartSequence.
 * That runs PlaySequence, which after startDelay activates each element, fires its onElementShow
 * event, sets its Animator trigger or starts its Typemachine, and waits delayAfterThis before
 * moving on. Update and all the coroutines share isSequencePlaying and skipRequested. A left click
 * while playing calls SkipAllAnimations, which stops the sequence and forces every element to its
 * end state. ResetSequence hides everything and clears both flags so the list can play again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using TMPro;
using GardeRen.Core.Singletons;
using ResumePlease.Interview;

public class SettlementManager : MonoBehaviour
{
    [System.Serializable]
    public class SequenceElement
    {
        [Header("组件设置")]
        public GameObject targetObject;          // 目标组件

        [Header("特殊组件设置")]
        public bool isNumberScroller = false;    // 是否为数字滚动器组件
        public bool isTypewriter = false;       // 是否为打字机组件

        [Header("自定义行为")]
        public UnityEvent onElementShow;         // 组件显示时的自定义事件
        /// <summary>
        /// Zero or a negative value still yields one frame before the next element in PlaySequence.
        /// </summary>
        public float delayAfterThis = 0.5f;      // 显示完此组件后的延迟

        [Header("动画设置")]
        public bool hasAnimation = true;         // 该组件是否有动画
        public string animationTrigger = "Show"; // 动画触发器名称
        public string animationStateName = "Show"; // 动画状态名称，用于检测动画完成
    }

    [Header("序列配置")]
    [SerializeField] private List<SequenceElement> sequenceElements = new List<SequenceElement>();

    [Header("全局设置")]
    [SerializeField] private float startDelay = 1f;          // 序列开始延迟
    [SerializeField] private bool playOnStart = true;        // 自动播放序列
    [SerializeField] private bool enableSkip = true;         // 启用点击跳过

    // 内部状态
    private Coroutine sequenceCoroutine;
    /// <summary>
    /// Set by SkipAllAnimations. Every wait loop checks it, so pending waits end and remaining
    /// steps are not started.
    /// </summary>
    private bool skipRequested = false;
    /// <summary>
    /// True from StartSequence until OnSequenceComplete; clicks and SkipAllAnimations are ignored
    /// outside that window.
    /// </summary>
    private bool isSequencePlaying = false;

    private void Start()
    {
        // 初始化时隐藏所有组件
        HideAllElements();

        if (playOnStart)
        {
            StartSequence();
        }
    }

    private void Update()
    {
        // 检测点击跳过
        if (enableSkip && InputCompat.LeftClickDown() && isSequencePlaying)
        {
            // SkipAllAnimations also checks skipRequested, so further clicks in the same run do
            // nothing.
            SkipAllAnimations();
        }
    }

    /// <summary>
    /// 开始显示序列
    /// </summary>
    [ContextMenu("开始序列")]
    public void StartSequence()
    {
        // Restarting stops any run already in progress so two PlaySequence loops never drive the
        // list at once; elements already shown stay active.
        if (sequenceCoroutine != null)
        {
            StopCoroutine(sequenceCoroutine);
        }

        // Both flags are reset first, because a previous skip leaves skipRequested true and would
        // make the new run stop at once.
        skipRequested = false;
        isSequencePlaying = true;
        sequenceCoroutine = StartCoroutine(PlaySequence());
    }

    /// <summary>
    /// 序列播放协程
    /// </summary>
    private IEnumerator PlaySequence()
    {
        // 初始延迟
        if (startDelay > 0)
        {
            yield return new WaitForSeconds(startDelay);
        }

        // 逐个显示组件
        foreach (var element in sequenceElements)
        {
            if (skipRequested) break;

            // 显示组件
            if (element.targetObject != null)
            {
                element.targetObject.SetActive(true);
                element.onElementShow?.Invoke();
                Debug.Log($"显示元素: {element.targetObject.name}");

                // 如果组件需要等待动画完成再显示下一个
                if (element.hasAnimation && !skipRequested)
                {
                    // PlaySequence only fires the trigger and does not wait for the animation to
                    // finish; spacing between elements comes from delayAfterThis.
                    Animator anim = element.targetObject.GetComponent<Animator>();
                    if (anim != null && !string.IsNullOrEmpty(element.animationTrigger))
                    {
                        anim.SetTrigger(element.animationTrigger);
                    }
                }

                // 如果是打字机组件，启动打字效果
                if (element.isTypewriter && !skipRequested)
                {
                    // The Typemachine may sit on the element itself or on an active child, and
                    // SkipTypewriter uses the same lookup order.
                    Typemachine typewriter = element.targetObject.GetComponent<Typemachine>();
                    if (typewriter == null)
                    {
                        typewriter = element.targetObject.GetComponentInChildren<Typemachine>();
                    }
                    if (typewriter != null)
                    {
                        typewriter.StartTyping();
                    }
                }
            }

            // 延迟
            if (element.delayAfterThis > 0 && !skipRequested)
            {
                // With delays of 0.5, 1 and 0 on three elements, the second appears 0.5 s after
                // the first and the third 1 s after that, and completion follows one frame after
                // the third.
                yield return new WaitForSeconds(element.delayAfterThis);
            }
            else
            {
                yield return null;
            }
        }

        OnSequenceComplete();
    }

    /// <summary>
    /// 显示单个组件并处理其动画
    /// </summary>
    private IEnumerator ShowElement(SequenceElement element)
    {
        // Unlike PlaySequence, this variant blocks until the element is finished. It waits for the
        // typewriter to stop, or for the animation state to play through once and then for
        // delayAfterThis. Number scrollers return right after activation.
        if (element.targetObject == null) yield break;

        // 显示组件
        element.targetObject.SetActive(true);
        element.onElementShow?.Invoke();

        // 跳过判断
        if (skipRequested) yield break;

        // 如果是数字滚动器，不处理动画，由组件自己控制
        if (element.isNumberScroller)
        {
            yield break;
        }

        // 如果是打字机组件
        if (element.isTypewriter)
        {
            Typemachine typewriter = element.targetObject.GetComponent<Typemachine>();
            if (typewriter == null)
            {
                typewriter = element.targetObject.GetComponentInChildren<Typemachine>();
            }
            if (typewriter != null)
            {
                typewriter.StartTyping();
                // 等待打字效果完成
                yield return StartCoroutine(WaitForTypewriter(typewriter));
            }
            yield break;
        }

        // 处理普通动画
        if (element.hasAnimation)
        {
            Animator anim = element.targetObject.GetComponent<Animator>();
            if (anim != null && !string.IsNullOrEmpty(element.animationTrigger))
            {
                anim.SetTrigger(element.animationTrigger);
                // 等待动画完成
                yield return StartCoroutine(WaitForAnimation(anim, element.animationStateName));
            }
            else
            {
                yield return null; // 没有动画时，让出一帧
            }
        }
        else
        {
            yield return null; // 没有配置动画时，让出一帧
        }

        // 显示完成后额外的延迟
        if (element.delayAfterThis > 0 && !skipRequested)
        {
            yield return new WaitForSeconds(element.delayAfterThis);
        }
    }

    /// <summary>
    /// 等待打字机效果完成
    /// </summary>
    private IEnumerator WaitForTypewriter(Typemachine typewriter)
    {
        // Works in two phases: it waits until IsTyping reports true, then until it reports false.
        // A skip ends either phase at once.
        if (typewriter == null) yield break;

        // 等待打字效果开始
        yield return new WaitUntil(() => typewriter.IsTyping() || skipRequested);
        
        if (skipRequested) yield break;

        // 等待打字效果完成
        yield return new WaitWhile(() => typewriter.IsTyping() && !skipRequested);
    }

    /// <summary>
    /// 等待普通动画完成
    /// </summary>
    private IEnumerator WaitForAnimation(Animator animator, string stateName)
    {
        if (animator == null) yield break;

        // 等待动画状态变为指定状态
        yield return new WaitUntil(() => {
            // Only layer 0 is read. The first phase waits for the named state to be entered,
            // because a trigger takes effect on a later Animator update and the previous state
            // would otherwise be measured.
            if (skipRequested) return true;
            AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
            // 如果指定了状态名称，检查是否匹配；否则任何状态都可以
            return string.IsNullOrEmpty(stateName) || stateInfo.IsName(stateName) || skipRequested;
        });

        if (skipRequested) yield break;

        // 等待动画播放完成
        yield return new WaitWhile(() => {
            // The second phase ends when normalizedTime reaches 1, meaning one full play of the
            // state; a looping state also ends the wait at the close of its first cycle.
            if (skipRequested) return false;
            AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
            // 检查动画是否完成（normalizedTime >= 1.0表示完整播放了一次）
            return stateInfo.normalizedTime < 1.0f && !skipRequested;
        });
    }
    /// <summary>
    /// 跳过所有设置的动画 - 简化版
    /// </summary>
    public void SkipAllAnimations()
    {
        // Ignored when nothing is playing or a skip already ran, so the per-element work below
        // happens at most once per run.
        if (!isSequencePlaying || skipRequested) return;

        skipRequested = true;
        Debug.Log("跳过所有动画");

        // 停止主序列协程
        if (sequenceCoroutine != null)
        {
            // The main coroutine is stopped first so it cannot activate or trigger elements after
            // they have been forced to their final state.
            StopCoroutine(sequenceCoroutine);
            sequenceCoroutine = null;
        }

        // 处理所有元素
        foreach (var element in sequenceElements)
        {
            if (element.targetObject == null) continue;

            // 确保组件显示
            element.targetObject.SetActive(true);
            // Every element with a target is activated and has onElementShow invoked here,
            // including those PlaySequence already showed, so listeners can run twice in one run.
            element.onElementShow?.Invoke();

            // 特殊处理数字滚动器
            if (element.isNumberScroller)
            {
                SkipNumberScroller(element.targetObject);
            }
            // 特殊处理打字机
            if (element.isTypewriter)
            {
                SkipTypewriter(element.targetObject);
            }
            // 处理普通动画 - 直接跳转到最后状态
            if (element.hasAnimation && !element.isNumberScroller && !element.isTypewriter)
            {
                Animator anim = element.targetObject.GetComponent<Animator>();
                if (anim != null)
                {
                    ForceAnimationToFinalState(anim, element);
                }
            }
        }

        OnSequenceComplete();
    }


    private void ForceAnimationToFinalState(Animator animator, SequenceElement element)
    {
        if (animator == null) return;

        // 获取动画状态名
        string stateName = string.IsNullOrEmpty(element.animationStateName) ?
            element.animationTrigger : element.animationStateName;

        // The state comes from animationStateName, or from animationTrigger when that is empty, so
        // a trigger and state that share a name need only one field set.
        if (!string.IsNullOrEmpty(stateName))
        {
            // 直接播放动画状态并跳到最后帧
            animator.Play(stateName, 0, 1f); // normalizedTime = 1f 表示跳到最后
            // Update(0) evaluates the Animator without advancing time, so the last-frame pose
            // applies in this frame.
            animator.Update(0f); // 强制更新以应用立即变更
        }

        Debug.Log($"强制完成普通动画: {animator.gameObject.name}");
    }
    /// <summary>
    /// 跳过打字机效果
    /// </summary>
    private void SkipTypewriter(GameObject targetObject)
    {
        // 获取 Typemachine 组件
        Typemachine typewriter = targetObject.GetComponent<Typemachine>();
        if (typewriter == null)
        {
            typewriter = targetObject.GetComponentInChildren<Typemachine>();
        }

        if (typewriter != null)
        {
            // 调用 Typemachine 的跳过方法
            typewriter.SkipTyping();
            Debug.Log($"跳过打字机效果: {targetObject.name}");

            // 确保文本立即显示
            TextMeshProUGUI textComponent = targetObject.GetComponent<TextMeshProUGUI>();
            // After SkipTyping, the element's own TextMeshProUGUI, or else the first active one
            // among its children, is overwritten with the same settlement label Typemachine types
            // from; an empty label leaves the text unchanged.
            if (textComponent == null)
            {
                textComponent = targetObject.GetComponentInChildren<TextMeshProUGUI>();
            }

            // 如果仍然没有显示完整文本，直接设置
            if (textComponent != null)
            {
                // 直接从 InterviewManager 获取文本并设置
                string fullText = InterviewManager.Instance.settlementModel.GetSettlementBILabel().Value;
                if (!string.IsNullOrEmpty(fullText))
                {
                    textComponent.text = fullText;
                    Debug.Log($"直接设置打字机文本: {fullText}");
                }
            }
        }
        else
        {
            Debug.LogWarning($"未找到打字机组件: {targetObject.name}");

            // 备用方案：如果找不到打字机组件，尝试直接设置文本
            TextMeshProUGUI textComponent = targetObject.GetComponent<TextMeshProUGUI>();
            if (textComponent == null)
            {
                textComponent = targetObject.GetComponentInChildren<TextMeshProUGUI>();
            }

            if (textComponent != null)
            {
                string fullText = InterviewManager.Instance.settlementModel.GetSettlementBILabel().Value;
                if (!string.IsNullOrEmpty(fullText))
                {
                    textComponent.text = fullText;
                    Debug.Log($"备用方案设置文本: {fullText}");
                }
            }
        }
    }

    /// <summary>
    /// 跳过数字滚动器动画
    /// </summary>
    private void SkipNumberScroller(GameObject targetObject)
    {
        // 尝试多种可能的组件类型
        MonoBehaviour[] components = targetObject.GetComponentsInChildren<MonoBehaviour>(true);

        // Components are probed by reflection, including those on inactive children. The first one
        // with a public SkipToFinalValue, or else a SetValueImmediately and GetTargetValue pair,
        // is finished and the search returns, so at most one component per element is skipped.
        foreach (var component in components)
        {
            if (component == null) continue;

            // 方法1: 尝试调用 SkipToFinalValue（优先）
            try
            {
                var skipMethod = component.GetType().GetMethod("SkipToFinalValue");
                if (skipMethod != null)
                {
                    // Invoke with null arguments succeeds only for a parameterless method. An
                    // overloaded name or a method that needs arguments throws, is logged below,
                    // and the second approach is tried on the same component.
                    skipMethod.Invoke(component, null);
                    Debug.Log($"成功跳过: {component.gameObject.name}");
                    return;
                }
            }
            catch (System.Exception e)
            {
                Debug.LogWarning($"SkipToFinalValue 失败: {e.Message}");
            }

            // 方法2: 尝试强制设置到目标值
            try
            {
                var setValueMethod = component.GetType().GetMethod("SetValueImmediately");
                var getTargetMethod = component.GetType().GetMethod("GetTargetValue");

                if (setValueMethod != null && getTargetMethod != null)
                {
                    // GetTargetValue's result is passed unchanged as the single argument, so the
                    // two methods must agree on the type.
                    object targetValue = getTargetMethod.Invoke(component, null);
                    setValueMethod.Invoke(component, new object[] { targetValue });
                    Debug.Log($"成功跳过: {component.gameObject.name}");
                    return;
                }
            }
            catch (System.Exception e)
            {
                Debug.LogWarning($"SetValueImmediately 失败: {e.Message}");
            }
        }

        // 如果所有方法都失败，打印警告
        Debug.LogWarning($"未能在 {targetObject.name} 中找到可跳过的数字滚动器");
    }





    /// <summary>
    /// 重置序列（隐藏所有内容）
    /// </summary>
    [ContextMenu("重置序列")]
    public void ResetSequence()
    {
        if (sequenceCoroutine != null)
        {
            StopCoroutine(sequenceCoroutine);
        }

        skipRequested = false;
        isSequencePlaying = false;
        HideAllElements();
    }

    /// <summary>
    /// 隐藏所有元素
    /// </summary>
    private void HideAllElements()
    {
        foreach (var element in sequenceElements)
        {
            if (element.targetObject != null)
            {
                element.targetObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 序列播放完成
    /// </summary>
    private void OnSequenceComplete()
    {
        // Called at the natural end of PlaySequence and after a skip. Only isSequencePlaying is
        // cleared, so skipRequested stays set until the next StartSequence or ResetSequence.
        isSequencePlaying = false;
        Debug.Log("所有组件显示序列完成");
    }

    /// <summary>
    /// 快速配置：自动检测组件类型
    /// </summary>
    [ContextMenu("自动检测特殊组件")]
    private void AutoDetectSpecialComponents()
    {
        // Sets each flag true or false according to whether that component is on the target or an
        // active child, so an element can end up with both flags set.
        foreach (var element in sequenceElements)
        {
            if (element.targetObject == null) continue;

            // 检测数字滚动器
            NumberScroller scroller = element.targetObject.GetComponentInChildren<NumberScroller>();
            element.isNumberScroller = scroller != null;
            if (element.isNumberScroller)
            {
                Debug.Log($"检测到数字滚动器: {element.targetObject.name}");
            }

            // 检测打字机
            Typemachine typewriter = element.targetObject.GetComponentInChildren<Typemachine>();
            element.isTypewriter = typewriter != null;
            if (element.isTypewriter)
            {
                Debug.Log($"检测到打字机: {element.targetObject.name}");
            }
        }
    }
}
