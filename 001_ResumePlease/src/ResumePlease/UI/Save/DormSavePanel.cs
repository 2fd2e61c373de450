/*
 * Save panel for the dorm that lists save slots and lets the player overwrite, delete or create a
 * slot. Each enable destroys and rebuilds the rows from PlayerData.soltHeadDatas, with a new-save
 * entry on top. Clicking a row or its delete button stores that slot in _selectSoltData and opens
 * the cover or delete window. The confirm buttons, wired once in OnStart, then act on that stored
 * slot. Both kinds of save write the bill data through DormBillContext before the save manager
 * does its work.
 */
using System;
using System.Collections.Generic;
using ResumePlease.DormSystem;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;

namespace ResumePlease.UI.Save
{
    public class DormSavePanel : GameUIPanelBhv
    {

        public GameObject SoltLinePrefab;//solt 显示ui的prefab
        public GameObject newSaveSoltPrefab;//存档按钮

        public Transform content;//ScrollView
        public Transform confirmWindow;
        public Transform coverWindow;
        public Transform deleteWindow;

        public Button coverConfirmButton;
        public Button saveConfirmButton;
        public Button deleteConfirmButton;

        /// <summary>
        /// Mirrors the slot rows currently under content, so confirm handlers can find a row by
        /// slot id.
        /// </summary>
        private List<SoltLineUI> soltLineUIComponents = new List<SoltLineUI>();//ScrollView solt列表的ui

        private SoltHeadData _selectSoltData;

        private GameObject _newSolt;
        
        /// <summary>
        /// Guards the listener wiring so a repeated OnStart does not attach each handler twice.
        /// </summary>
        private bool _init = false;
        
        public override void OnStart()
        {
            base.OnStart();
            Debug.Log("SavePanel Start - Button Check");
            Debug.Log("coverConfirmButton: " + (coverConfirmButton != null ? "OK" : "NULL"));
            if (!_init)
            {
                coverConfirmButton.onClick.AddListener(Cover);
                saveConfirmButton.onClick.AddListener(NewSolt);
                deleteConfirmButton.onClick.AddListener(Delete);

                _init = true;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            RefreshSaveSlots();
        }

        private void RefreshSaveSlots()
        {
            // The new-save entry is also a child of content; clearing the reference here keeps a
            // stale object from being reused.
            if (_newSolt != null)
            {
                Destroy(_newSolt);
                _newSolt = null;
            }

            //移除原存档
            foreach (Transform child in content)
            {
                // Destroy is deferred to the end of the frame, so it is safe while iterating the
                // children. Clearing the list means later lookups see only the rows created below.
                Destroy(child.gameObject);
            }
            soltLineUIComponents.Clear();

            // Instantiated before the slots, so it sits first in content, above the rows that are
            // then appended in list order.
            _newSolt = UnityEngine.Object.Instantiate(newSaveSoltPrefab, content);
            
            _newSolt.GetComponentInChildren<Button>().onClick.AddListener(() =>
            {
                confirmWindow.gameObject.SetActive(true);
            });
            
            //获取存档
            List<SoltHeadData> soltHeadDatas = SingletonEntity<GameSaveManager>.Instance.PlayerData.soltHeadDatas;
            for (int i = 0; i < soltHeadDatas.Count; i++)
            {
                AddSolt(soltHeadDatas[i]);
            }
        }

        /// <summary>
        /// Creates a row, binds the slot data, and routes a click to the cover window and delete to
        /// the delete window. Returns the row so callers can reposition it.
        /// </summary>
        public SoltLineUI AddSolt(SoltHeadData solt)
        {
            SoltLineUI line = UnityEngine.Object.Instantiate(SoltLinePrefab, content).GetComponent<SoltLineUI>();
            line.dataBinder.SetData(solt);
            line.SetClickAction((data) => { ShowCoverWindows(data); });
            line.SetDeleteAction((data) => { ShowDeleteWindows(data); });
            
            soltLineUIComponents.Add(line);
            
            return line;
        }

        private void ShowDeleteWindows(SoltHeadData soltUI)
        {
            _selectSoltData = soltUI;
            deleteWindow.gameObject.SetActive(true);
        }

        private void ShowCoverWindows(SoltHeadData soltUI)
        {
            _selectSoltData = soltUI;
            coverWindow.gameObject.SetActive(true);
        }

        private void Cover()
        {
            if (_selectSoltData == null)
            {
                Debug.LogWarning("Cover: _selectSolt is null");
                return;
            }

            // Bill data is saved before the slot is overwritten, so the overwritten slot contains
            // it.
            SingletonEntity<DormBillContext>.Instance.SaveBillData();
            SingletonEntity<GameSaveManager>.Instance.CoverSolt(_selectSoltData.id, false);

            var soltComponent = soltLineUIComponents.Find((item) => { return item.Solotdata.id == _selectSoltData.id; });
            // The header is read back from PlayerData by id and rebound, so the row shows the
            // overwritten slot's updated data.
            SoltHeadData soltHeadData = SingletonEntity<GameSaveManager>.Instance.PlayerData.soltHeadDatas.Find((item) => { return item.id == _selectSoltData.id; });
            soltComponent.dataBinder.SetData(soltHeadData);
        }
        
        private void Delete()
        {
            // The row is destroyed and dropped from the list before the save manager removes the
            // slot itself.
            var soltComponent = soltLineUIComponents.Find((item) => { return item.Solotdata.id == _selectSoltData.id; });
            if (soltComponent != null)
            {
                Destroy(soltComponent.gameObject);
                soltLineUIComponents.Remove(soltComponent);
            }
            SingletonEntity<GameSaveManager>.Instance.DeleteSolt(_selectSoltData.id);
        }

        private void NewSolt()
        {
            SingletonEntity<DormBillContext>.Instance.SaveBillData();
            var solt = SingletonEntity<GameSaveManager>.Instance.SaveNewSolt();
            // The slot header is looked up by the id returned from SaveNewSolt; if it is absent,
            // an exception stops the row from being built.
            var soltHeadData = SingletonEntity<GameSaveManager>.Instance.PlayerData.soltHeadDatas.Find((item) => { return item.id == solt.id; });
            if (soltHeadData == null)
                throw new Exception("ERROR SAVE");
            // Index 0 puts the new row above the new-save entry, which is destroyed next, so it is
            // not offered again until the next enable rebuilds the list.
            AddSolt(soltHeadData).transform.SetSiblingIndex(0);
            Destroy(_newSolt.gameObject);
        }
    }
}
