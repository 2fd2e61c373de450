/*
 * Drives the save-slot screen. Each time it is entered it clears the content area, puts a new-save
 * entry first, then adds one SoltLineUI row per slot header in the player data. Clicking a row or
 * its delete button records the chosen slot and the current selection, then opens the overwrite or
 * delete dialog. The confirm buttons, wired once in OnStart, call Cover or Delete on that
 * remembered slot, while the new-save entry opens the dialog that leads to NewSolt. A few frames
 * after entering, explicit gamepad navigation is built between the rows, their delete buttons and
 * the back button.
 */
using System.Collections;
using System.Collections.Generic;
using ResumePlease.DormSystem;
using ResumePlease.DormSystem.Config;
using ResumePlease.UI;
using ResumePlease.Utils;
using Sirenix.Utilities;
using TMPro;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GardeRen.Core.Singletons;
using GardeRen4unity;

namespace ResumePlease.UI.Save
{
    public class SavePanel : GameUIPanelBhv
    {
        /// <summary>
        /// Rows in build order; ResetGamepad links navigation by this order, and Cover and Delete
        /// find rows here by slot id.
        /// </summary>
        private List<SoltLineUI> soltLineUIComponents = new List<SoltLineUI>();

        public GameObject SoltLinePrefab;
        public GameObject newSaveSoltPrefab;
        public Transform content;
        public Transform confirmWindow;
        public Transform coverWindow;
        public Transform deleteWindow;
        public Button coverConfirmButton;
        public Button saveConfirmButton;
        public Button deleteConfirmButton;
        public List<Button> cancelButtons;

        public Button backButton;

        /// <summary>
        /// Selection to restore when a dialog is cancelled; it is captured when a dialog opens.
        /// </summary>
        private GameObject _currentSelectObj;
        /// <summary>
        /// Slot chosen by the last row or delete click; Cover and Delete act on it.
        /// </summary>
        private SoltHeadData _selectSoltData;
        private GameObject _newSolt;
        /// <summary>
        /// Listeners are added here once, while OnEnter rebuilds the rows on every entry.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
            coverConfirmButton.onClick.AddListener(Cover);
            saveConfirmButton.onClick.AddListener(NewSolt);
            deleteConfirmButton.onClick.AddListener(Delete);
            backButton.onClick.AddListener(()=> SingletonEntity<GameUIManager>.Instance.PopPanel());
            foreach (Button cancelButton in cancelButtons)
            {
                // Cancelling returns focus to the object that was selected when the dialog opened.
                cancelButton.onClick.AddListener(()=> EventSystem.current.SetSelectedGameObject(_currentSelectObj));
            }
        }
        public void Update()
        {
            
        }
        public override void OnEnter(params object[] list)
        {
            base.OnEnter(list);
            if (_newSolt != null)
            {
                Destroy(_newSolt);
            }
            // Clears every old child so repeated entries do not stack rows; the new-save entry is
            // created after this loop, so it survives.
            foreach (Transform VARIABLE in content)
            {
                Destroy(VARIABLE.gameObject);
            }
            // Created before the slot rows, so it sits at the top of content.
            _newSolt = UnityEngine.Object.Instantiate(newSaveSoltPrefab, content);
            _newSolt.GetComponentInChildren<Button>().onClick.AddListener(()=> confirmWindow.gameObject.SetActive(true));
            soltLineUIComponents.Clear();
            var soltHeadDatas = SingletonEntity<GameSaveManager>.Instance.PlayerData.soltHeadDatas;
            for (int i = 0; i < soltHeadDatas.Count; i++)
            {
                SoltHeadData soltHeadData = soltHeadDatas[i];
                soltLineUIComponents.Add(AddSolt(soltHeadData));
            }

            // Navigation wiring is deferred to a coroutine instead of running in the same frame as
            // the instantiation.
            StartCoroutine(ResetGamepad());
        }

        private IEnumerator ResetGamepad()
        {
            // Waits three frames before reading the rows and setting their navigation.
            yield return null;
            yield return null;
            yield return null;
            Debug.Log("ResetGamepad");
            for (var index = 0; index < soltLineUIComponents.Count; index++)
            {
                var VARIABLE = soltLineUIComponents[index];
                var button_NavigationType = VARIABLE.button;
                // 设置按键1的上下指向按键2

                Navigation buttonNavigation = new Navigation
                {
                    mode = Navigation.Mode.Explicit
                };

                Navigation deleteNavigation = new Navigation
                {
                    mode = Navigation.Mode.Explicit
                };

                // The first row points up to the back button; later rows point up to the previous
                // row's main button.
                if (index > 0)
                {
                    var button = soltLineUIComponents[index - 1].button;
                    buttonNavigation.selectOnUp = button;
                    deleteNavigation.selectOnUp = button;
                }
                else
                {
                    buttonNavigation.selectOnUp = backButton;
                    deleteNavigation.selectOnUp = backButton;
                }

                // The last row gets no down target.
                if (index< soltLineUIComponents.Count-1)
                {
                    var button = soltLineUIComponents[index + 1].button;
                    buttonNavigation.selectOnDown = button;
                    deleteNavigation.selectOnDown = button;
                }

                // Right from a row reaches its delete button, and left from delete returns to the
                // row.
                buttonNavigation.selectOnRight = VARIABLE.delete;
                deleteNavigation.selectOnLeft = VARIABLE.button;

                VARIABLE.delete.navigation = deleteNavigation;
                button_NavigationType.navigation = buttonNavigation;
                
                // Down from the back button goes to the first row; this is only set when at least
                // one row exists.
                Navigation backButtonNavigation = new Navigation();
                backButtonNavigation.mode = Navigation.Mode.Explicit;
                backButtonNavigation.selectOnDown = soltLineUIComponents[0].button;
                backButton.navigation = backButtonNavigation;
            }

            // Focus is placed only for gamepad input: on the first row if there is one, otherwise
            // on the back button.
            if (SingletonGlobalBehaviour<GameInputController>.Instance.CurrentDeviceKind == InputDeviceKind.Gamepad)
            {
                if (soltLineUIComponents.Count > 0)
                {
                    var soltLineUiComponent = soltLineUIComponents[0];
                    EventSystem.current.SetSelectedGameObject(soltLineUiComponent.button.gameObject);
                }
                else
                {
                    EventSystem.current.SetSelectedGameObject(backButton.gameObject);
                }
            }
        }

        public SoltLineUI AddSolt(SoltHeadData solt)
        {
            // The binder supplies the row's data, and the click and delete callbacks receive that
            // bound SoltHeadData.
            var soltLineUIComponent = UnityEngine.Object.Instantiate(SoltLinePrefab, content).GetComponent<SoltLineUI>();
            soltLineUIComponent.GetComponent<SoltHeadDataBinder>().SetData(solt);
            soltLineUIComponent.SetClickAction(item => ShowCoverWindows(item));
            soltLineUIComponent.SetDeleteAction(item => ShowDeleteWindows(item));
            return soltLineUIComponent;
        }

        private void ShowDeleteWindows(SoltHeadData data)
        {
            // Captured before the dialog opens so that cancel can restore it.
            _currentSelectObj = EventSystem.current.currentSelectedGameObject;
            _selectSoltData = data;
            deleteWindow.gameObject.SetActive(true);
        }

        private void ShowCoverWindows(SoltHeadData data)
        {
            _currentSelectObj = EventSystem.current.currentSelectedGameObject;
            _selectSoltData = data;
            coverWindow.gameObject.SetActive(true);
        }

        private void Cover()
        {
            // When a bill context exists, its bills are written into the game data first, so the
            // overwritten slot includes them.
            if (DormBillContext.HasInstance()) SingletonEntity<DormBillContext>.Instance.SaveBillData();
            SingletonEntity<GameSaveManager>.Instance.CoverSolt(_selectSoltData.id, false);
            // Refreshes the row for the overwritten slot with the header now stored in player
            // data.
            var currentSolt = soltLineUIComponents.Find(item => item.Solotdata.id == _selectSoltData.id);
            var newSolt = SingletonEntity<GameSaveManager>.Instance.PlayerData.soltHeadDatas.Find(item => item.id == _selectSoltData.id);
            currentSolt.dataBinder.SetData(newSolt);
        }

        private void Delete()
        {
            // The row is found by slot id and destroyed before the slot is deleted from the save.
            Destroy(soltLineUIComponents.Find(item => item.Solotdata.id == _selectSoltData.id).gameObject);
            SingletonEntity<GameSaveManager>.Instance.DeleteSolt(_selectSoltData.id);
        }
        

        private void NewSolt()
        {
            // Same bill flush as Cover, done before the new slot is written.
            if (DormBillContext.HasInstance()) SingletonEntity<DormBillContext>.Instance.SaveBillData();
            var newSoltData = SingletonEntity<GameSaveManager>.Instance.SaveNewSolt();
            // Looks up the returned id in player data and throws if the new header is not there.
            var newSolt = SingletonEntity<GameSaveManager>.Instance.PlayerData.soltHeadDatas.Find(item => item.id == newSoltData.id);
            if(newSolt == null) throw new System.Exception("ERROR SAVE");
            var line = AddSolt(newSolt);
            soltLineUIComponents.Add(line);
            // Sibling index 0 puts the new row at the top. The new-save entry is then removed, so
            // another new save needs the panel to be entered again.
            line.transform.SetSiblingIndex(0);
            Destroy(_newSolt.gameObject);
        }
    }
}
