/*
 * Button that cycles the interview background music through the unlocked tracks, storing the
 * chosen track's id in the interview save data and switching the music to it. The stored id is
 * first applied when the first character-in event arrives, and -1 stands for the default Interview
 * track.
 */
using System.Collections.Generic;
using System.Linq;
using ResumePlease.Interview;
using ResumePlease.Interview.Level;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;
using GardeRen4unity;

namespace ResumePlease.UI
{
    public class InterviewBGMSwitchBtnUI : GameUIComponentBhv
    {
        List<BGMTagEnum> _bGMTagEnums;
        public override void OnCmpAwake()
        {
            base.OnCmpAwake();

            _bGMTagEnums = GetUnlockedBGMTagList();

            // With only the default track unlocked there is nothing to cycle, so the button is
            // hidden.
            if (_bGMTagEnums.Count <= 1)
            {
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(true);
            }

            GetComponent<UnityEngine.UI.Button>().onClick.AddListener(Click);
            LevelManager.Instance.Subscribe<Event_InterviewCharacterIn>(CharacterIn);
            
        }

        private void CharacterIn(Event_InterviewCharacterIn obj)
        {
            // Unsubscribes on the first event, so the saved track is applied once per awake.
            LevelManager.Instance.UnSubscribe<Event_InterviewCharacterIn>(CharacterIn);
            RefreshBGM();
        }

        protected void Click()
        {
            int id = SingletonEntity<GameSaveManager>.Instance.GameData.interviewStateSaveData.bgmId;
            BGMTagEnum currentBgmId = id == -1 ? BGMTagEnum.Interview : (BGMTagEnum)id;
            List<BGMTagEnum> bgMTagEnums = GetUnlockedBGMTagList();
            // Moves to the next entry and wraps: with 3 tracks and the current one at index 2, (2
            // + 1) % 3 gives 0; an id not in the list gives -1 + 1 = 0.
            int nextIndex = (bgMTagEnums.FindIndex((item) => item == currentBgmId) + 1) % bgMTagEnums.Count;
            BGMTagEnum nextBGMTagEnum = bgMTagEnums[nextIndex];
            SingletonEntity<GameSaveManager>.Instance.GameData.interviewStateSaveData.bgmId = (int)nextBGMTagEnum;
            RefreshBGM();
        }

        private List<BGMTagEnum> GetUnlockedBGMTagList()
        {
            // The set always holds Interview and drops duplicate unlocks.
            HashSet<BGMTagEnum> bgMTagEnums = new HashSet<BGMTagEnum>();
            GameData gameData = SingletonEntity<GameSaveManager>.Instance.GameData;
            bgMTagEnums.Add(BGMTagEnum.Interview);
            foreach (var unlockInterviewBGM in gameData.unlockInterviewBGMs)
            {
                // Skips saved values that are not defined in BGMTagEnum.
                if (System.Enum.IsDefined(typeof(BGMTagEnum), unlockInterviewBGM))
                {
                    bgMTagEnums.Add((BGMTagEnum)unlockInterviewBGM);
                }
            }

            return bgMTagEnums.ToList();
        }

        private void RefreshBGM()
        {
            int id = SingletonEntity<GameSaveManager>.Instance.GameData.interviewStateSaveData.bgmId;
            if (id == -1)
            {
                SingletonGlobalBehaviour<GameAudioManager>.Instance.SwitchBgm(BGMTagEnum.Interview);
            }
            else
            {
                SingletonGlobalBehaviour<GameAudioManager>.Instance.SwitchBgm((BGMTagEnum)id);
            }
        }
    }

}
