/*
 * Drives a drop box that receives a CV document, lets the player confirm or cancel it, and
 * animates the box out and in. Awake wires EventTrigger entries: entering inBox with a dragged CV
 * claims it and opens the box. On boxOut, pointer exit resets the box, a drop or SetInCV arms
 * confirmation, a click confirms, and drag events go to InterviewDocDrag while armed. PlayIn
 * resets the UI, plays the close animation and raises onConfirm or onCancel. A document added to
 * the folder blocks confirming, and a removal cancels any pending confirmation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ResumePlease.Interview;
using ResumePlease.Interview.Document.Bhv;
using ResumePlease.UI.Interview;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using GardeRen.Core.Singletons;
using GardeRen4unity;

public class TrashAndHireBtn : MonoBehaviour
{
    public GameObject Hint;
    public GameObject Confirm;
    public GameObject Open;
    public GameObject inOutGroup;
    public GameObject inBox;
    public GameObject boxOut;
    public string outAnimationName = "FolderOut_Left";
    public string inAnimationName = "FolderIn_Left";
    public string hightLightAnimationName = "HighlightConfirm";


    public Animator animator;
    /// <summary>
    /// Holds the CV currently held by the box; null means idle, and most handlers return early on
    /// null.
    /// </summary>
    private CVDocumentBhv currentDraggedItem;

    public InterviewDocDrag interviewDocDrag;

    /// <summary>
    /// onReadyConfirm fires when the box becomes armed; onConfirm and onCancel fire only from
    /// PlayIn.
    /// </summary>
    public event Action onReadyConfirm;
    public event Action onConfirm;
    public event Action onCancel;

    private bool isItemInside;
    public  bool confirm;


    /// <summary>
    /// When set, TryConfirm does nothing, so a click neither confirms nor closes the box.
    /// </summary>
    public  bool canNotDoConfirm;
    /// <summary>
    /// Set after a drop onto boxOut or after SetInCV; it gates drag forwarding and the
    /// post-animation highlight.
    /// </summary>
    private bool _readyConfirm;
    /// <summary>
    /// Set while a newly added document is pending; PlayIn(true) still closes the box but skips
    /// onConfirm.
    /// </summary>
    private bool _unableConfirm;

    private Coroutine _hightCoroutine;
    private Coroutine _coldDownSetInCVCoroutine;

    public void Awake()
    {
        Hint.SetActive(false);
        Confirm.SetActive(false);

        // The handlers for inBox and boxOut are attached through EventTrigger components added
        // here at runtime.
        var trigger = inBox.AddComponent<EventTrigger>();
        var la = new EventTrigger.Entry { eventID = EventTriggerType.PointerEnter };
        la.callback.AddListener(InBoxOnPointerEnter);
        trigger.triggers.Add(la);

        var boxTrigger = boxOut.AddComponent<EventTrigger>();
        var ta = new EventTrigger.Entry { eventID = EventTriggerType.PointerExit };
        ta.callback.AddListener(OutBoxOnPointerExit);
        var tb = new EventTrigger.Entry { eventID = EventTriggerType.Drop };
        tb.callback.AddListener(OnDrop);

        var tc = new EventTrigger.Entry { eventID = EventTriggerType.PointerClick };
        tc.callback.AddListener(OnClick);

        var td = new EventTrigger.Entry { eventID = EventTriggerType.BeginDrag };
        var te = new EventTrigger.Entry { eventID = EventTriggerType.EndDrag };
        var tf = new EventTrigger.Entry { eventID = EventTriggerType.Drag };
        td.callback.AddListener(BeginDrag);
        te.callback.AddListener(EndDrag);
        tf.callback.AddListener(Drag);
        boxTrigger.triggers.Add(ta);
        boxTrigger.triggers.Add(tb);
        boxTrigger.triggers.Add(tc);
        boxTrigger.triggers.Add(td);
        boxTrigger.triggers.Add(te);
        boxTrigger.triggers.Add(tf);

        // boxOut starts hidden and is shown only after a CV enters inBox or SetInCV arms the box.
        boxOut.SetActive(false);
        ConversationManager.Instance.Subscribe<Event_ConversationStart>(OnConversationStart);
        ConversationManager.Instance.Subscribe<Event_ConversationFinish>(OnConversationFinish);
        // An added document sets _unableConfirm; a removal clears it and, if confirmation was
        // armed, cancels through PlayIn(false).
        SingletonEntity<InterviewManager>.Instance.documentFolder.onDocumentAddnew += () =>
        {
            _unableConfirm = true;
        };
        SingletonEntity<InterviewManager>.Instance.documentFolder.onDocumentRemove += () =>
        {
            _unableConfirm = false;
            if (_readyConfirm)
            {
                PlayIn(false);
            }
        };
    }

    private void OnConversationFinish(Event_ConversationFinish finish)
    {
        animator.SetBool("Flashing", true);
    }

    private void OnConversationStart(Event_ConversationStart start)
    {
        animator.SetBool("Flashing", false);
    }

    private void EndDrag(BaseEventData eventData)
    {
        if (!_readyConfirm)
        {
            return;
        }

        // The confirmation is withdrawn and the box closed with onCancel only when the forwarded
        // drag ends with the document inside its boundary.
        interviewDocDrag.EndDrag(out var inside);

        if (inside)
        {
            _readyConfirm = false;
            PlayIn(false);
        }
    }

    private void Drag(BaseEventData eventData)
    {
        if (!_readyConfirm)
        {
            return;
        }

        // The EventSystem passes PointerEventData for drag events, which supplies the delta.
        var data = eventData as PointerEventData;
        interviewDocDrag.Drag(data.delta);
    }

    private void BeginDrag(BaseEventData eventData)
    {
        if (!_readyConfirm)
        {
            return;
        }

        interviewDocDrag.BeginDrag(boxOut.GetComponent<RectTransform>());
    }

    private void OnClick(BaseEventData eventData)
    {
        TryConfirm();
    }

    /// <summary>
    /// Returns without a held CV; otherwise it closes the box as a confirmation unless
    /// canNotDoConfirm is set.
    /// </summary>
    public void TryConfirm()
    {
        if (currentDraggedItem == null)
        {
            return;
        }

        if (!canNotDoConfirm)
        {
            PlayIn(true);
        }
    }

    /// <summary>
    /// Arms the box directly with the CV from the topmost interview panel. A 2-second cooldown
    /// makes repeat calls in that window return early, and OnDisable clears the handle so later
    /// calls are not blocked.
    /// </summary>
    public void SetInCV()
    {
        if(_coldDownSetInCVCoroutine != null)
        {
            return;
        }

        var ui = SingletonEntity<ResumePlease.GameUIManager>.Instance.GetTopmostPanel() as InterviewUIPanel;
        if (ui.documentsGroup.CVDocument == null)
        {
            return;
        }
        currentDraggedItem = ui.documentsGroup.CVDocument;
        _readyConfirm = true;
        SingletonGlobalBehaviour<GameAudioManager>.Instance.PlaySoundEffect(AudioTagEnum.Interaction6);
        onReadyConfirm?.Invoke();
        boxOut.SetActive(true);
        inBox.SetActive(false);
        Hint.SetActive(false);
        Confirm.SetActive(true);
        // Stops any earlier highlight coroutine so that only one coroutine waits on the out
        // animation.
        if (_hightCoroutine != null)
        {
            StopCoroutine(_hightCoroutine);
        }
        _hightCoroutine = StartCoroutine(PlayHighlightAnimationAfterOut());
        SetCheckBoxEnable(true);
        _coldDownSetInCVCoroutine = StartCoroutine(ColdDownSetInCV());
    }

    private IEnumerator ColdDownSetInCV()
    {
        yield return new WaitForSeconds(2);
        _coldDownSetInCVCoroutine = null;
    }

    private void OnDisable()
    {
        _coldDownSetInCVCoroutine = null;
    }

    /// <summary>
    /// After the out animation finishes, the highlight plays only if the box is still armed with a
    /// CV, since the state can change during the wait.
    /// </summary>
    private IEnumerator PlayHighlightAnimationAfterOut()
    {
        yield return PlayAnimationAndWait(outAnimationName);

        if (!_readyConfirm || currentDraggedItem == null)
        {
            _hightCoroutine = null;
            yield break;
        }

        animator.Play(hightLightAnimationName, 0);
        _hightCoroutine = null;
    }

    private void OnDrop(BaseEventData eventData)
    {
        if (currentDraggedItem == null)
        {
            return;
        }

        _readyConfirm = true;
        Hint.SetActive(false);
        Confirm.SetActive(true);
        SingletonGlobalBehaviour<GameAudioManager>.Instance.PlaySoundEffect(AudioTagEnum.Interaction6);
        onReadyConfirm?.Invoke();
        animator.Play(hightLightAnimationName, 0);
    }

    private void OutBoxOnPointerExit(BaseEventData eventData)
    {
        if (currentDraggedItem == null)
        {
            return;
        }

        // Only a pointer dragging a CVDocumentBhv closes the box on exit; a plain hover leaving
        // boxOut is ignored.
        var current = (eventData as PointerEventData).pointerDrag?.GetComponent<CVDocumentBhv>();

        if (current == null)
        {
            return;
        }

        animator.Play(inAnimationName);
        Reset();
    }

    private void InBoxOnPointerEnter(BaseEventData eventData)
    {
        // Entry is ignored while a CV is already held, so only the first dragged CV claims the
        // box.
        if (currentDraggedItem != null)
        {
            return;
        }

        var current = (eventData as PointerEventData).pointerDrag?.GetComponent<CVDocumentBhv>();
        if (current == null)
        {
            return;
        }

        currentDraggedItem = current;

        Debug.Log("物品接触区域: true");
        
        SingletonGlobalBehaviour<GameAudioManager>.Instance.PlaySoundEffect(AudioTagEnum.Interaction5);
        animator.Play(outAnimationName, 0);
        boxOut.SetActive(true);
        inBox.SetActive(false);
        Hint.SetActive(true);
    }

    private void PlayIn(bool confirm)
    {
        // Reset runs before the events, so listeners see the box already idle with no held CV.
        Reset();
        animator.Play(inAnimationName, 0);
        if (confirm)
        {
            // While _unableConfirm is set, the close animation plays but neither onConfirm nor
            // onCancel fires.
            if (_unableConfirm)
            {
                return;
            }
            onConfirm?.Invoke();
        }
        else
        {
            onCancel?.Invoke();
        }
    }

    public void Reset()
    {
        StopHighlightCoroutine();
        _readyConfirm = false;
        currentDraggedItem = null;
        boxOut.SetActive(false);
        inBox.SetActive(true);
        Hint.SetActive(false);
        Open.SetActive(true);
        Confirm.SetActive(false);
    }

    private void StopHighlightCoroutine()
    {
        if (_hightCoroutine == null)
        {
            return;
        }

        StopCoroutine(_hightCoroutine);
        _hightCoroutine = null;
    }

    public void OnDrop(PointerEventData eventData)
    {
        var current = eventData.pointerDrag?.GetComponent<CVDocumentBhv>();

        if (current == null)
        {
            return;
        }

        // 判定物品是否曾经接触边界
        var isContact = IsBoundaryContact(current.GetComponent<RectTransform>());

        Confirm.SetActive(isContact);
        Hint.SetActive(false);
        Confirm.SetActive(true);

        confirm = true;
        Debug.Log("物品放下时接触区域: " + isContact);
    }

    // 判定物品是否曾经接触边界的逻辑
    private bool IsBoundaryContact(RectTransform item)
    {
        if (item == null)
        {
            return false;
        }

        var itemRect = GetWorldRect(item);
        // Overlap is measured against this object's own rect, and the area must be positive. For
        // example, item x 0 to 100 against box x 80 to 200 gives xOverlap 20, while rects that
        // only touch at an edge give 0 and return false.
        var taskBoardRect = GetWorldRect(GetComponent<RectTransform>());

        var xOverlap = Mathf.Max(0, Mathf.Min(itemRect.xMax, taskBoardRect.xMax) - Mathf.Max(itemRect.xMin, taskBoardRect.xMin));
        var yOverlap = Mathf.Max(0, Mathf.Min(itemRect.yMax, taskBoardRect.yMax) - Mathf.Max(itemRect.yMin, taskBoardRect.yMin));
        return xOverlap * yOverlap > 0;
    }

    // 获取 RectTransform 的世界坐标 Rect
    private Rect GetWorldRect(RectTransform rectTransform)
    {
        var size = rectTransform.sizeDelta;
        var pivot = rectTransform.pivot;

        var width = size.x * rectTransform.lossyScale.x;
        var height = size.y * rectTransform.lossyScale.y;

        var position = rectTransform.position;
        var x = position.x - (width * pivot.x);
        var y = position.y - (height * pivot.y);

        return new Rect(x, y, width, height);
    }

    public bool IsItemInside => isItemInside;

    public CVDocumentBhv CurrentDraggedItem => currentDraggedItem;

    public void SetCheckBoxEnable(bool v)
    {
        inOutGroup.SetActive(v);
    }

    private void re()
    {
        _unableConfirm = true;
    }

    private void rf()
    {
        _unableConfirm = false;
        if (_readyConfirm)
        {
            PlayIn(false);
        }
    }

    private IEnumerator PlayAnimationAndWait(string animationName)
    {
        // The state is restarted at time 0 and Update(0) is called so it applies at once, before
        // the wait begins.
        animator.Play(animationName, 0, 0f);
        animator.Update(0f);
        var duration = GetAnimationDuration(animationName);
        var elapsed = 0f;

        // Unscaled time is counted, so the wait finishes even when Time.timeScale is zero.
        while (elapsed < duration)
        {
            elapsed += Time.unscaledDeltaTime;
            yield return null;
        }
    }

    private float GetAnimationDuration(string animationName)
    {
        // The clip is matched by clip name against the name passed to Play. An unmatched name
        // falls back to 0.15 seconds, and a matched length is floored at 0.01.
        if (animator != null && animator.runtimeAnimatorController != null)
        {
            var clips = animator.runtimeAnimatorController.animationClips;
            foreach (var clip in clips)
            {
                if (clip != null && clip.name == animationName)
                {
                    return Mathf.Max(clip.length, 0.01f);
                }
            }
        }

        return 0.15f;
    }
}
