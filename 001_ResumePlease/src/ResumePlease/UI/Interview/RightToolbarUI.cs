/*
 * Keeps one of four tools active on the right toolbar: school stamp, company stamp, inspect tool
 * or score panel. A button click calls SwitchStamp, which shows that tool's object, greys its
 * button and tells InspectManager the new state (Score for the score panel, Basic for the others).
 * When the inspect state changes elsewhere, the toolbar follows with state-setting off, so it does
 * not set the state back. A flag that LateUpdate clears stops a click that leaves Score from being
 * overridden by the automatic switch to Inspect, and TrySelectNextStamp moves through the tools by
 * simulating a button click.
 */
using System.Collections.Generic;
using DG.Tweening;
using ResumePlease.Interview;
using ResumePlease.Interview.Level;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;
using ResumePlease.DormSystem.Config;

namespace ResumePlease.UI.Interview
{
    /// <summary>
    /// 右侧工具栏，切换印章、检查和打分面板
    /// </summary>
    public class RightToolbarUI : GameUIComponentBhv
    {
        /// <summary>
        /// Starts as None, for which GetButtonByType returns null, so the first switch has no
        /// earlier button to restore.
        /// </summary>
        private RightToolbarEnum _currentStamp;
        /// <summary>
        /// Cycle order for TrySelectNextStamp; Score is included only when the level enables
        /// scoring.
        /// </summary>
        private List<RightToolbarEnum> sequence = new List<RightToolbarEnum>();
        /// <summary>
        /// Passed to InterviewInputManager.AnyUnlock; cycling proceeds only when it returns true.
        /// </summary>
        private static CTRLType[] ctrlUnlockNeeds = {
            CTRLType.CTRL_1, CTRLType.CTRL_2, CTRLType.CTRL_3, CTRLType.CTRL_4
        };

        public Button schoolStampBtn; // 学校公章按钮
        public Button companyStampBtn; // 公司按钮
        public Button inspectBtn; // 检查按钮
        public Button scoreBtn; // 分数按钮

        public GameObject schoolStamp; // 学校公章物体
        public GameObject companyStamp; // 公司公章物体
        public GameObject inspect; // 检查物体
        public GameObject scorePanel; // 分数面板

        public Sprite normalSprite; // 正常状态的图像
        public Sprite disabledSprite; // 禁用状态的图像

        /// <summary>
        /// Set by a switch made this frame and cleared in LateUpdate, so OnInspectStateChanged can
        /// tell a click from a state change made elsewhere.
        /// </summary>
        private bool _changeStateThisFrame;

        /// <summary>
        /// 初始化设置
        /// </summary>
        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            schoolStampBtn.onClick.AddListener(() => SwitchStamp(RightToolbarEnum.School));
            companyStampBtn.onClick.AddListener(() => SwitchStamp(RightToolbarEnum.Company));
            inspectBtn.onClick.AddListener(() => SwitchStamp(RightToolbarEnum.Inspect));
            scoreBtn.onClick.AddListener(() => SwitchStamp(RightToolbarEnum.Score));
            // Resetting to None keeps the same-type guard from skipping the first switch to
            // Inspect, which also sets the state to Basic.
            _currentStamp = RightToolbarEnum.None;
            SwitchStamp(RightToolbarEnum.Inspect);

            scoreBtn.interactable = LevelManager.Instance.LevelConfig.enableScore;

            sequence = new List<RightToolbarEnum>
            {
                RightToolbarEnum.School,
                RightToolbarEnum.Company,
                RightToolbarEnum.Inspect,
            };
            if (LevelManager.Instance.LevelConfig.enableScore)
            {
                sequence.Add(RightToolbarEnum.Score);
            }

            //统一添加检测检查模式变化的事件处理
            InspectManager.Instance.onStateChanged += OnInspectStateChanged;
        }

        /// <summary>
        /// 处理检查模式变化事件
        /// </summary>
        /// <param name="oldState">旧的检查模式</param>
        /// <param name="newState">新的检查模式</param>
        private void OnInspectStateChanged(InspectState oldState, InspectState newState)
        {
            //切换到打分面板模式
            if (newState == InspectState.Score)
            {
                // The state is already Score here, so state-setting is turned off.
                SwitchStamp(RightToolbarEnum.Score, false);
            }

            //离开打分面板模式
            if (oldState == InspectState.Score)
            {
                // Example: in Score the player clicks School; SwitchStamp sets the flag,
                // SetState(Basic) calls back with the old state Score, and this return keeps
                // School instead of forcing Inspect.
                if (_changeStateThisFrame)
                {
                    return;
                }

                SwitchStamp(RightToolbarEnum.Inspect, false);
            }
        }

        // 切换印章的方法
        private void SwitchStamp(RightToolbarEnum newType, bool changeState = true)
        {
            // Choosing the current tool again changes nothing and leaves the flag as it was.
            if (_currentStamp == newType)
            {
                return;
            }

            _changeStateThisFrame = changeState;
            var currentButton = GetButtonByType(_currentStamp);
            // 如果已经选中了某个印章，恢复该印章的交互性和图像
            if (currentButton != null)
            {
                // The previously chosen button becomes clickable again with its normal sprite.
                currentButton.interactable = true;
                currentButton.GetComponent<Image>().sprite = normalSprite;
            }
            // 关闭所有印章的显示
            // 根据传入的印章类型激活对应的显示
            switch (newType)
            {
                case RightToolbarEnum.School:
                    inspect.SetActive(false);
                    companyStamp.SetActive(false);
                    schoolStamp.SetActive(true);
                    scorePanel.SetActive(false);
                    if (changeState)
                        InspectManager.Instance.SetState(InspectState.Basic);
                    break;
                case RightToolbarEnum.Company:
                    schoolStamp.SetActive(false);
                    inspect.SetActive(false);
                    companyStamp.SetActive(true);
                    scorePanel.SetActive(false);
                    if (changeState)
                        InspectManager.Instance.SetState(InspectState.Basic);
                    break;
                case RightToolbarEnum.Inspect:
                    schoolStamp.SetActive(false);
                    companyStamp.SetActive(false);
                    inspect.SetActive(true);
                    scorePanel.SetActive(false);
                    if (changeState)
                        InspectManager.Instance.SetState(InspectState.Basic);
                    break;
                case RightToolbarEnum.Score:
                    schoolStamp.SetActive(false);
                    companyStamp.SetActive(false);
                    inspect.SetActive(false);
                    scorePanel.SetActive(true);
                    if (changeState)
                        InspectManager.Instance.SetState(InspectState.Score);
                    break;
            }
            // The new button shows the disabled sprite at once but loses interactivity only one
            // frame later.
            var newButton = GetButtonByType(newType);
            newButton.GetComponent<Image>().sprite = disabledSprite;
            // StartCoroutine cannot run on an inactive object, so when inactive the new button
            // stays interactable.
            if (gameObject.activeInHierarchy)
            {
                // 延迟禁用新选中按钮的交互性
                StartCoroutine(DelaySwitchStamp(newType));
            }

            // Updated after the coroutine has started, which reads this value only on the next
            // frame.
            _currentStamp = newType;
        }

        private Button GetButtonByType(RightToolbarEnum type)
        {
            switch (type)
            {
                case RightToolbarEnum.School:
                    return schoolStampBtn;
                case RightToolbarEnum.Company:
                    return companyStampBtn;
                case RightToolbarEnum.Inspect:
                    return inspectBtn;
                case RightToolbarEnum.Score:
                    return scoreBtn;
                default:
                    // Used for None, so callers must handle a null button.
                    return null;
            }
        }

        private System.Collections.IEnumerator DelaySwitchStamp(RightToolbarEnum newType)
        {
            yield return null;
            // If another switch happened within that frame, this button is left as it is.
            if (_currentStamp != newType)
            {
                yield break;
            }
            // 下一帧再禁用按钮交互
            if ((bool)GetButtonByType(newType).gameObject)
            {
                GetButtonByType(newType).interactable = false;
            }
        }

        public void TrySelectNextStamp()
        {
            if (!InterviewInputManager.AnyUnlock(ctrlUnlockNeeds)) return;

            // IndexOf returns -1 when the current tool is not in the sequence, for example Score
            // when scoring is off, so the cycle wraps to index 0, School. Example with four
            // entries: Score at index 3 gives 4 % 4 = 0, School.
            var currentIndex = sequence.IndexOf(_currentStamp);
            var nextIndex = (currentIndex + 1) % sequence.Count;
            var nextStamp = sequence[nextIndex];

            // A simulated click goes through the button's onClick, so cycling follows the same
            // path as a real click.
            InputCompat.SimulatePointerClick(GetButtonByType(nextStamp));
        }

        private void LateUpdate()
        {
            // Runs after this frame's clicks and state callbacks have read the flag.
            _changeStateThisFrame = false;
        }
    }
}
