/*
 * Wires sounds onto a Button in Awake, using the AudioSetting that GameAudioManager returns for
 * tagEnum. With no setting, nothing is wired; a setting that is not a ButtonAudioSetting makes
 * Awake throw. Otherwise an existing or newly added EventTrigger gets two entries. The
 * pointer-click entry plays the click sound when the button is interactable and the disabled sound
 * when it is not. The pointer-enter entry plays the hover sound.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GardeRen4unity;

[RequireComponent(typeof(Button))]
public class ButtonAudioHandleUIComponent : MonoBehaviour
{
    public AudioTagEnum tagEnum;

    private AudioSetting _setting;

    private void Awake()
    {
        _setting = SingletonGlobalBehaviour<GameAudioManager>.Instance
            .GetAudioSetting(tagEnum);
        if (_setting == null) return;
        ButtonAudioSetting ba = _setting as ButtonAudioSetting;
        if (ba != null)
        {
            HandleButtonAudio(ba);
        }
        else
        {
            throw new Exception("AudioSetting 类型不匹配");
        }
    }

    private void HandleButtonAudio(ButtonAudioSetting buttonSetting)
    {
        Button button = GetComponent<Button>();
        if (button == null)
        {
            throw new Exception("按钮类型必须挂在Button组件");
        }

        EventTrigger trigger = button.gameObject.GetComponent<EventTrigger>()
                               ?? button.gameObject.AddComponent<EventTrigger>();
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerClick;
        // The click branch fetches the setting again from the manager at click time. The disabled
        // and hover branches use the instance captured in Awake.
        entry.callback.AddListener((BaseEventData data) =>
        {
            if (button.interactable)
            {
                var ba = SingletonGlobalBehaviour<GameAudioManager>.Instance
                    .GetAudioSetting(tagEnum) as ButtonAudioSetting;
                ba?.buttonClick.Play();
            }
            else
            {
                buttonSetting.buttonDisable.Play();        
            }
        });

        trigger.triggers.Add(entry);

        EventTrigger.Entry entry2 = new EventTrigger.Entry();
        entry2.eventID = EventTriggerType.PointerEnter;
        entry2.callback.AddListener(data => { buttonSetting.buttonHover.Play(); });
        trigger.triggers.Add(entry2);
    }
}
