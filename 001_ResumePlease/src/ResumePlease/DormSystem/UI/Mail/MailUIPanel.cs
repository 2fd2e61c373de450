/*
 * Runs the mail screen. It fills a toggle group with one icon per mail from DormMailContext, taken
 * from either the showing list or the archived list. Selecting an icon shows that mail's title,
 * text, validity days, send date, optional image and reply options. Choosing an option comes back
 * through OnOptionSelected, which shows the reply text, hides the other options, shrinks the
 * chosen one away and scrolls to the bottom. The context's option event, subscribed only while the
 * panel is enabled, locks every option button, and the toggle button switches between inbox and
 * archive and previews the other view on hover.
 */
using System.Collections;
using System.Collections.Generic;
using ResumePlease.DormSystem.Mail;
using ResumePlease.DormSystem.UI.Mail;
using ResumePlease.Interview.Helpers;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GardeRen4unity.Localization;
using GardeRen.Core.Singletons;

namespace ResumePlease.DormSystem.UI.Mail
{
    public class MailUIPanel : GameUIComponentBhv
    {
        public Transform iconGroup;
        public MailIconUI iconPrefab;
        public ToggleGroup iconToggleGroup;
        public TextMeshProUGUI contentText;
        public TextMeshProUGUI titleText;
        public GameObject mailContent;
        public ScrollRect mailScrollRect;
        /// <summary>
        /// UI slots for reply options, matched by index to a mail's options. There must be at least
        /// as many slots as any mail has options.
        /// </summary>
        public List<MailOptionUI> options;
        private MailEntity currentSelectEntity;
        public GameObject inboxButton;
        public GameObject archivedButton;
        public Image toggleMailViewImage;
        public Image mailImage;
        public TextMeshProUGUI validDateText;
        /// <summary>
        /// Used as a format string whose only argument is the number of valid days.
        /// </summary>
        public LocalizationLabel1 validDateLabel;
        public TextMeshProUGUI sendTimeText;
        public Sprite spriteArchived;
        public Sprite spriteInbox;
        private bool showArchived = false; // 表示是否显示已归档邮件
        private MailIconUI currentSelectedIcon; // 表示当前选中的邮件图标
        public TextMeshProUGUI selectedReplyText;
        public GameObject selectedReplyLineObject;
        public GameObject selectedReplyTextObject;
        public GameObject selectedReplyNameObject;

        // 定义颜色
        private Color normalColor = Color.white;
        /// <summary>
        /// Tint for the toggle button while hovered. normalColor (white) restores it.
        /// </summary>
        private Color hoverColor = new Color(0.902f, 0.863f, 0.784f);

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
        }

        protected override void Awake()
        {
        }

        /// <summary>
        /// Each time the panel opens it rebuilds the icons for whichever view was last shown and
        /// subscribes to option events. The matching unsubscribe in OnDisable keeps handlers from
        /// piling up.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            if (showArchived)
            {
                MailIconHandlerSetup(SingletonEntity<DormMailContext>.Instance.archivedMails);
            }
            else
            {
                MailIconHandlerSetup(SingletonEntity<DormMailContext>.Instance.GetShowingMailList());
            }

            SingletonEntity<DormMailContext>.Instance.Subscribe<Event_Dorm_MailSelectOption>(SelectOption);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            SingletonEntity<DormMailContext>.Instance.UnSubscribe<Event_Dorm_MailSelectOption>(SelectOption);
        }

        /// <summary>
        /// Once any choice is made, every option button is locked and only the slot whose option
        /// equals the chosen one is highlighted.
        /// </summary>
        private void SelectOption(Event_Dorm_MailSelectOption option)
        {
            foreach (var item in options)
            {
                item.button.interactable = false;
                item.SetSelected(item.option == option.option);
            }
        }

        /// <summary>
        /// Replaces every icon with one per mail and puts each new icon in the shared toggle group.
        /// The mail content area is hidden when the list is empty. Destroy removes old icons later,
        /// not immediately, so for the rest of this frame both old and new icons are children of
        /// iconGroup.
        /// </summary>
        public void MailIconHandlerSetup(List<MailEntity> mailEntities)
        {
            foreach (Transform child in iconGroup)
            {
                Destroy(child.gameObject);
            }

            mailContent.SetActive(mailEntities.Count != 0);
           
            mailEntities.ForEach(mailEntity =>
            {
                var icon = Instantiate(iconPrefab, iconGroup).GetComponent<MailIconUI>();
                icon.Setup(mailEntity,this);
                icon.toggle.group = iconToggleGroup;
            });
        }

        /// <summary>
        /// Moves the selection highlight from the previous icon to this one and renders its mail.
        /// Selecting the same icon again just renders it again.
        /// </summary>
        public void SelectMail(MailIconUI icon)
        {
            if (currentSelectedIcon != null && currentSelectedIcon != icon)
            {
                currentSelectedIcon.SetSelected(false); // 取消选中之前的邮件图标
            }

            currentSelectedIcon = icon; // 更新当前选中的邮件图标
            currentSelectedIcon.SetSelected(true); // 选中当前邮件图标
            HandleEntity(icon.entity);
        }

        /// <summary>
        /// Renders again the mail last passed to HandleEntity.
        /// </summary>
        public void Refresh()
        {
            HandleEntity(currentSelectEntity);
        }

        /// <summary>
        /// Renders one mail in a fixed order: the scroll is reset first, then text, dates and image
        /// are set, then every option slot is cleared and one slot per configured option is set up.
        /// </summary>
        private void HandleEntity(MailEntity entity)
        {
            ResetScrollPosition();
            currentSelectEntity = entity;
            titleText.SetLocalizationLabel(entity.config.title);
            contentText.SetLocalizationLabel(entity.config.content);
            int days = entity.config.GetValidDay();
            validDateText.text = string.Format(validDateLabel.Value, days);
            sendTimeText.text = DateTimeHelper.GetDateString(entity.config.generateDay);

            if (entity.config.hasImage)
            {
                mailImage.gameObject.SetActive(true);
                mailImage.sprite = entity.config.image;
            }
            else
            {
                mailImage.gameObject.SetActive(false);
            }

            // Hide all option UI elements
            foreach (var option in options)
            {
                option.gameObject.SetActive(false);
                option.SetSelected(false);
            }

            // Hide the selected reply line and text if the mail has no options
            if (!entity.config.hasOptions)
            {
                selectedReplyLineObject.SetActive(false);
                selectedReplyTextObject.SetActive(false);
                selectedReplyNameObject.SetActive(false);
            }

            // Set up the options and selected reply line/text visibility
            if (entity.config.hasOptions)
            {
                for (int i = 0; i < entity.config.options.Count; i++)
                {
                    var option = options[i];
                    var optionEntity = entity.options[i];
                    option.Setup(optionEntity,this);
                    option.gameObject.SetActive(true);

                    // For an answered mail, every slot is hidden and only the reply text of option
                    // replyIndex is shown, though the chosen slot is still marked selected. For an
                    // unanswered mail, each slot is visible and reset, and the reply line stays
                    // hidden.
                    if (entity.isReply)
                    {
                        if (entity.replyIndex == i)
                        {
                            option.SetSelected(true);
                            option.gameObject.SetActive(false); // 隐藏选中的选项
                        }
                        else
                        {
                            option.gameObject.SetActive(false); // 隐藏未选中的选项
                        }

                        selectedReplyLineObject.SetActive(true);
                        selectedReplyTextObject.SetActive(true);
                        selectedReplyNameObject.SetActive(true);
                        selectedReplyText.text = entity.options[entity.replyIndex].config.replyLabel.GetTranslation();
                    }
                    else
                    {
                        option.ResetState();
                        selectedReplyLineObject.SetActive(false);
                        selectedReplyTextObject.SetActive(false);
                        selectedReplyNameObject.SetActive(false);
                    }

                    // Archived mail is read-only, so its option buttons cannot be pressed.
                    if (showArchived)
                    {
                        option.button.interactable = false;
                    }
                }
            }
        }

        /// <summary>
        /// Switches to the archived list without changing the inbox/archive buttons or the toggle
        /// image, unlike ToggleMailView.
        /// </summary>
        public void ShowArchivedMails() // 显示已归档邮件
        {
            showArchived = true;
            MailIconHandlerSetup(SingletonEntity<DormMailContext>.Instance.archivedMails);
        }

        /// <summary>
        /// Zeroes velocity and turns off inertia so the content stops drifting, then sizes the text
        /// to its new content. The coroutine then moves the content to the top at the end of the
        /// frame and restores inertia.
        /// </summary>
        private void ResetScrollPosition()
        {
            if (mailScrollRect == null)
            {
                Debug.LogError("MailPanel: ScrollRect not set");
                return;
            }

            // 强制滚动 ScrollRect 到顶部
            mailScrollRect.velocity = Vector2.zero;
            mailScrollRect.inertia = false;
            UpdateTextSize();
            StartCoroutine(ResetScrollPositionCoroutine());
        }

        public void ToggleMailView(TextMeshProUGUI buttonText)
        {
            // In the archive, inboxButton shows so the player can go back. In the inbox,
            // archivedButton shows instead.
            showArchived = !showArchived;
            inboxButton.SetActive(showArchived);
            archivedButton.SetActive(!showArchived);

            if (showArchived) // 如果应该显示已归档的邮件
            {
                // 直接调用MailIconHandlerSetup方法并传入已归档邮件列表
                MailIconHandlerSetup(SingletonEntity<DormMailContext>.Instance.archivedMails);
            }
            else
            {
                // 如果不显示已归档的邮件，则调用MailIconHandlerSetup方法并传入未归档邮件列表
                MailIconHandlerSetup(SingletonEntity<DormMailContext>.Instance.GetShowingMailList());
            }

            // 找到 ScrollViewUpdater 并调用刷新方法
            FindObjectOfType<ScrollViewUpdater>().UpdateScroll();

            // 更新按钮图片
            UpdateButtonImage();
        }

        private void UpdateButtonImage()
        {
            if (toggleMailViewImage == null)
            {
                return;
            }

            if (showArchived)
            {
                toggleMailViewImage.sprite = spriteArchived;
            }
            else
            {
                toggleMailViewImage.sprite = spriteInbox;
            }
        }

        /// <summary>
        /// Shows the chosen option's reply text and reply line, then scrolls to them. The other
        /// slots are hidden at once, and the chosen one is animated out.
        /// </summary>
        public void OnOptionSelected(MailOptionUI selectedOption)
        {
            // 更新选择后的状态
            if (selectedReplyText != null && selectedReplyTextObject != null)
            {
                selectedReplyText.text = selectedOption.option.config.replyLabel.Value;
                selectedReplyLineObject.SetActive(true);
                selectedReplyTextObject.SetActive(true);
                selectedReplyNameObject.SetActive(true);
                StartCoroutine(ScrollToBottomNextFrame());
            }

            // 隐藏未选择的选项
            foreach (var option in options)
            {
                if (option != selectedOption)
                {
                    option.gameObject.SetActive(false);
                }
            }

            // 启动动画，将选中的选项滑出
            StartCoroutine(HideOptionWithAnimation(selectedOption));
        }

        /// <summary>
        /// Shrinks the option's width to zero over 0.3 seconds, then deactivates it. On the last
        /// frame t may exceed 1, and Lerp clamps the width to 0. It uses scaled Time.deltaTime, so
        /// it stalls while Time.timeScale is zero.
        /// </summary>
        private IEnumerator HideOptionWithAnimation(MailOptionUI option)
        {
            var rect = option.GetComponent<RectTransform>();
            float duration = 0.3f;
            float elapsed = 0f;
            float startWidth = rect.sizeDelta.x;

            while (elapsed < duration)
            {
                elapsed += Time.deltaTime;
                float t = elapsed / duration;
                rect.sizeDelta = new Vector2(Mathf.Lerp(startWidth, 0, t), rect.sizeDelta.y);
                yield return null;
            }

            rect.sizeDelta = new Vector2(0, rect.sizeDelta.y);
            option.gameObject.SetActive(false);
        }

        /// <summary>
        /// While hovered, the button shows the sprite of the view it would switch to and takes the
        /// hover tint.
        /// </summary>
        public void OnPointerEnter()
        {
            if (toggleMailViewImage == null)
            {
                return;
            }

            // 在 hover 状态下显示对面显示界面的按钮状态
            if (showArchived)
            {
                toggleMailViewImage.sprite = spriteInbox;
            }
            else
            {
                toggleMailViewImage.sprite = spriteArchived;
            }

            toggleMailViewImage.color = hoverColor;
        }

        /// <summary>
        /// Puts back the sprite for the current view and the normal white tint.
        /// </summary>
        public void OnPointerExit()
        {
            // 恢复原始按钮图片
            UpdateButtonImage();

            // 恢复原始颜色
            toggleMailViewImage.color = normalColor;
        }

        /// <summary>
        /// Sets the content text's height to its preferred height so the scroll content sees the
        /// full text, then rebuilds that rect.
        /// </summary>
        private void UpdateTextSize()
        {
            if (contentText == null)
            {
                return;
            }

            var preferredHeight = contentText.preferredHeight;
            var rectTransform = contentText.rectTransform;
            rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, preferredHeight);

            // 强制更新布局
            LayoutRebuilder.ForceRebuildLayoutImmediate(rectTransform);
        }
        
        /// <summary>
        /// Waits for the end of the frame, after layout has run for the new text, then sets the
        /// content's y offset to 0. One frame later it restores inertia and sizes the text again,
        /// now that the new content has been processed.
        /// </summary>
        private IEnumerator ResetScrollPositionCoroutine()
        {
            yield return new WaitForEndOfFrame();
            mailScrollRect.content.anchoredPosition = new Vector2(mailScrollRect.content.anchoredPosition.x, 0);
            yield return null;
            mailScrollRect.inertia = true;
            UpdateTextSize();
            
        }

        /// <summary>
        /// Animates the mail content so the reply at the bottom comes into view. The target y
        /// offset is the overflow: content 900 high in a 600 viewport gives 300, and content
        /// shorter than the viewport gives 0. Elapsed time is added after each step, so the first
        /// frame stays at the start position. Unscaled time keeps the animation running at
        /// timescale zero, and the final line snaps to the exact target.
        /// </summary>
        private IEnumerator ScrollToBottomNextFrame(float duration = 0.2f)
        {
            yield return new WaitForEndOfFrame();
            
            LayoutRebuilder.ForceRebuildLayoutImmediate(mailScrollRect.content);
            
            RectTransform content = mailScrollRect.content;
            RectTransform viewport = mailScrollRect.viewport;
            
            float contentHeight = content.rect.height;
            float viewportHeight = viewport.rect.height;
            float scrollableHeight = Mathf.Max(0f, contentHeight - viewportHeight);
            
            Vector2 startPos = content.anchoredPosition;
            Vector2 endPos = new Vector2(startPos.x, scrollableHeight);

            float elapsed = 0f;

            while (elapsed < duration)
            {
                float t = Mathf.SmoothStep(0, 1, elapsed / duration); // 平滑过渡
                content.anchoredPosition = Vector2.Lerp(startPos, endPos, t);
                elapsed += Time.unscaledDeltaTime;
                yield return null;
            }
           
            content.anchoredPosition = endPos;
        }
    }

}
