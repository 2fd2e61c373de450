/*
 * Switches the background music when the object is enabled. When _switchToNoneOnDisable is set, it
 * switches to no music on disable, using the same fade setting.
 */
using UnityEngine;
using GardeRen4unity;

namespace ResumePlease.Audio
{
    public class OnEnableSwitchBgm : MonoBehaviour
    {
        [SerializeField] private BGMTagEnum _bgmTag;
        [SerializeField] private bool _withFade = true;
        [SerializeField] private bool _switchToNoneOnDisable;

        private void OnEnable()
        {
            GameAudioManager.Instance.SwitchBgm(_bgmTag, _withFade);
        }

        private void OnDisable()
        {
            if (_switchToNoneOnDisable)
                GameAudioManager.Instance.SwitchBgm(BGMTagEnum.None, _withFade);
        }
    }
}
