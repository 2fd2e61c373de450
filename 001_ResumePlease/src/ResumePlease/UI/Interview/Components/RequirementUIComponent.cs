/*
 * One requirement row. It shows the localized label of a level or QA requirement, resizes the
 * text's parent to a fixed width and the text's height, and shows a highlight on hover or
 * selection. Clicks go to InterviewManager's clickDetector, and Select and DeSelect set the
 * selected flag and highlight. Hover and click are ignored when the level disables field selection
 * or the inspect state is QA. Entering QA clears the highlight and selection and makes the toggle
 * non-interactable, and leaving QA restores it. Selected rows play a scale alert when a
 * FaultSelect thanks warning is published.
 */
using DG.Tweening;
using ResumePlease.Interview;
using ResumePlease.Interview.Level;
using ResumePlease.Interview.Level.QA;
using ResumePlease.Interview.Level.Requirements;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GardeRen.Core.Singletons;

namespace ResumePlease.UI.Interview.Components
{
    public class RequirementUIComponent : GameUIComponentBhv, IPointerClickHandler, IPointerEnterHandler,
        IPointerExitHandler,ICanSelectField
    {
        /// <summary>
        /// Only the field matching the Set overload used is assigned, and the other keeps its
        /// earlier value.
        /// </summary>
        public BaseRequirement requirement;
        public QARequirement qaRequirement;
        public TextMeshProUGUI text;
        public GameObject hightLight;
        /// <summary>
        /// Enabled only to play the alert, and switched off again in OnDisable.
        /// </summary>
        private Animator animator;
        
        /// <summary>
        /// Disabled while the row is selected so the highlight holds still, and enabled again when
        /// the row is deselected under the pointer.
        /// </summary>
        private Animator highlightAnimator;

        private bool select;



        private bool isMouseOver;
        public string scaleAlertAnimationName="ScaleAlertAnimation";
        
        /// <summary>
        /// The text's parent. AdjustParentSize resizes it, and it becomes the highlight's parent.
        /// </summary>
        private Transform originalParent;

        // 固定宽度
        private const float fixedWidth = 290f;

        // 动态高度调整的额外边距
        private const float verticalPadding = 20f;

        /// <summary>
        /// Text height at the last resize. LateUpdate compares against it so the row is resized
        /// only when the text's height changes.
        /// </summary>
        private float lastPreferredHeight;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            animator = gameObject.GetComponent<Animator>();
            _toggle = gameObject.GetComponent<Toggle>();
            // 获取文本所在的原始父物体（text 的 parent）
            originalParent = text.transform.parent;

            // 初始化高亮物体
            InitializeHighlight();

            // 动态调整父物体大小（初始文本内容决定）
            AdjustParentSize();
            // Recorded after the first resize, so LateUpdate resizes again only if the text later
            // changes height.
            lastPreferredHeight = text.preferredHeight;
            InspectManager.Instance.Subscribe<UIEvent_InterviewShowThanksWarningTip>(WarningAnimation);
            InspectManager.Instance.onStateChanged += OnInspectStateChanged;
        }
        public override void OnCmpDestroy()
        {
            base.OnCmpDestroy();
            // Mirrors the subscriptions made in OnCmpAwake so a destroyed row no longer reacts to
            // InspectManager events.
            InspectManager.Instance.UnSubscribe<UIEvent_InterviewShowThanksWarningTip>(WarningAnimation);
            InspectManager.Instance.onStateChanged -= OnInspectStateChanged;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Guards against animator being null, because only OnCmpAwake assigns it.
            if (animator!=null)
            {
                animator.enabled = false;
            }
        }

        private void OnInspectStateChanged(InspectState oldState, InspectState newState)
        {
            // The toggle is re-enabled on leaving QA before the new state is checked.
            if (oldState == InspectState.QA)
            {
                _toggle.interactable = true;
            }

            if (newState == InspectState.QA)
            {
                hightLight.SetActive(false);
                select = false;
                _toggle.interactable = false;
            }
        }

        public void Set(QARequirement requirement)
        {
            qaRequirement = requirement;
            text.SetLocalizationLabel(this.qaRequirement.Config.label);
            AdjustParentSize();
        }

        public void Set(BaseRequirement requirement)
        {
            this.requirement = requirement;
            text.SetLocalizationLabel(this.requirement.levelRequirementConfig.label);
            AdjustParentSize();
        }

        private void WarningAnimation(UIEvent_InterviewShowThanksWarningTip tip)
        {
            // Only a currently selected row plays the alert, restarting it from time 0.
            if( tip.type==UIEvent_InterviewShowThanksWarningTip.ThanksWarningType.FaultSelect &&select)
            {
                animator.enabled = true;
                animator.Play(scaleAlertAnimationName, 0, 0f);
            }
        }
        private Toggle _toggle;
        public void OnPointerClick(PointerEventData eventData)
        {
            // Click, enter and exit share the same two guards, so neither a disabled level nor QA
            // mode can change the selection or highlight.
            if (LevelManager.Instance.LevelConfig.disableSelectField)
            {
                return;
            }
            if (InspectManager.Instance.InspectState==InspectState.QA)
            {
                return;
            }
            SingletonEntity<InterviewManager>.Instance.clickDetector.Select(this);
            GameAudioManager.Instance.PlaySoundEffect(AudioTagEnum.Interaction3);

        }

        private void LateUpdate()
        {
            // ForceMeshUpdate rebuilds the text first, so preferredHeight reflects this frame's
            // content. Mathf.Approximately ignores float noise.
            text.ForceMeshUpdate();

            // 检查 preferredHeight 是否发生变化
            float currentPreferredHeight = text.preferredHeight;
            if (!Mathf.Approximately(lastPreferredHeight, currentPreferredHeight))
            {
                AdjustParentSize();
                lastPreferredHeight = currentPreferredHeight;
            }
        }

        /// <summary>
        /// Stopping the highlight animator keeps the highlight still while the row is selected.
        /// </summary>
        public void Select()
        { 
            select = true;
            hightLight.SetActive(true);
            SyncHighlightWithParent(); // 同步高亮位置和大小
            if (highlightAnimator != null)
            {
                highlightAnimator.enabled = false;
            }
        }

        public void DeSelect()
        {
            select = false;
            // Under the pointer, the highlight stays and resumes animating. Otherwise it is
            // hidden.
            if (isMouseOver)
            {
                if (highlightAnimator != null)
                {
                    highlightAnimator.enabled = true;
                }
            }
            else
            {
                hightLight.SetActive(false);
            }
        }

        /// <summary>
        /// Example: a text height of 60 gives the parent a size of (290, 100), since 20 is added
        /// above and below.
        /// </summary>
        protected void AdjustParentSize()
        {
            // 强制更新文本的网格以获取准确的 preferredHeight
            text.ForceMeshUpdate();

            // 获取文本的首选高度
            float textHeight = text.preferredHeight;

            // 固定宽度，动态调整高度
            originalParent.GetComponent<RectTransform>().sizeDelta = new Vector2(fixedWidth, textHeight + verticalPadding * 2);

            // 同步高亮物体的位置和大小
            SyncHighlightWithParent();
        }

        /// <summary>
        /// Unity draws earlier siblings first, so placing the highlight as the first child draws it
        /// behind the text. If hightLight is unassigned, it logs and leaves highlightAnimator null.
        /// </summary>
        private void InitializeHighlight()
        {
            if (hightLight == null)
            {
                Debug.LogError("Highlight object is not assigned.");
                return;
            }

            // 获取高亮物体的动画组件
            highlightAnimator = hightLight.GetComponent<Animator>();

            // 将高亮物体初始化为 originalParent 的子物体，并设置为第一个子物体
            hightLight.transform.SetParent(originalParent, worldPositionStays: true);
            hightLight.transform.SetAsFirstSibling(); // 确保高亮在文本之后渲染

            // 同步高亮物体的位置和大小
            SyncHighlightWithParent();

            // 默认关闭高亮物体
            hightLight.SetActive(false);
        }

        /// <summary>
        /// Copies the parent's height, world position, anchors and pivot onto the highlight, and
        /// keeps the highlight's width at the fixed 290.
        /// </summary>
        private void SyncHighlightWithParent()
        {
            RectTransform highlightRect = hightLight.GetComponent<RectTransform>();
            RectTransform parentRect = originalParent.GetComponent<RectTransform>();

            // 设置高亮物体的宽度为固定宽度，但高度与父物体的高度一致
            highlightRect.sizeDelta = new Vector2(fixedWidth, parentRect.sizeDelta.y);

            // 同步父物体的位置和中心更新高亮的位置
            highlightRect.position = parentRect.position;

            // 确保高亮物体的锚点和父物体一致
            highlightRect.anchorMin = parentRect.anchorMin;
            highlightRect.anchorMax = parentRect.anchorMax;
            highlightRect.pivot = parentRect.pivot;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (LevelManager.Instance.LevelConfig.disableSelectField)
            {
                return;
            }
            if (InspectManager.Instance.InspectState==InspectState.QA)
            {
                return;
            }
            isMouseOver = true;
            hightLight.SetActive(true);
            SyncHighlightWithParent(); // 同步高亮位置和大小
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (LevelManager.Instance.LevelConfig.disableSelectField)
            {
                return;
            }
            if (InspectManager.Instance.InspectState==InspectState.QA)
            {
                return;
            }
            isMouseOver = false;
            // The highlight stays visible after the pointer leaves only if clickDetector reports
            // this row as selected.
            if (!SingletonEntity<InterviewManager>.Instance.clickDetector.HasSelecting(this))
            {
                hightLight.SetActive(false);
            }
        }
    }
}
