/*
 * Load panel that shows save slots in a ScrollView, loads a slot on click, and deletes one through
 * the DeleteSaveSoltMenu dialog. OnEnter refills the list from PlayerData and attaches click and
 * delete actions to each row. It then rebuilds explicit navigation and selects the first control.
 * The delete callback removes the slot from the save manager and the list, then relinks navigation
 * because row neighbours change. The back button pops the panel and, when the Start panel is
 * revealed, resumes its video and restores its selection.
 */
using DG.Tweening;
using ResumePlease.UI.Start;
using ResumePlease.Utils;
using UnityEngine;
using UnityEngine.UI;
using GardeRen;
using GardeRen.Core.Singletons;

namespace ResumePlease.UI.Save
{
    public class LoadPanel : GameUIPanelBhv
    {
        [SerializeField] private ScrollView scrollView;
        public DeleteSaveSoltMenu deleteSaveSoltMenu;
        public Button backBtn;
        
        
        protected override void Awake()
        {
            base.Awake();
        }

        public override void OnStart()
        {
            base.OnStart();
            
            backBtn.onClick.AddListener(() =>
            {
                GameUIManager.Instance.PopPanel();
                GameUIPanelBhv panel = GameUIManager.Instance.GetTopmostPanel();
                
                // The cast to StartUIPanel is made only once PanelType confirms it is the Start
                // panel.
                if(panel.PanelType == UIPanelEnum.Start)
                {
                    (panel as ResumePlease.UI.Start.StartUIPanel).ResumeBackgroundVideoAfterLoad();
                    (panel as ResumePlease.UI.Start.StartUIPanel).SelectButton();  
                }
                
            });
            
            // Registered once; it runs after the dialog's confirm button, with the slot data bound
            // to the dialog.
            deleteSaveSoltMenu.SetOnDeleteConfirm(soltData =>
            {
                SingletonEntity<GameSaveManager>.Instance.DeleteSolt(soltData.id);
                scrollView.RemoveItem(soltData);
                RefreshNavigation();
            });
        }

        public override void OnEnter(params object[] list)
        {
            base.OnEnter(list);
            scrollView.Refresh(SingletonEntity<GameSaveManager>.Instance.PlayerData.soltHeadDatas,
                go =>
                {
                    var soltLIneUI = go.GetComponent<SoltLineUI>();
                    if (soltLIneUI != null)
                    {
                        soltLIneUI.SetClickAction((soltData) => { Load(soltData.id); });
                        soltLIneUI.SetDeleteAction((soltData) => { ShowDeleteWindows(soltData); });
                    }
                });
            RefreshNavigation();
            TrySelectFirstOne();
        }

        private void ShowDeleteWindows(SoltHeadData soltData)
        {
            // The dialog reads its slot from the XDataBinder on its own GameObject, so the data is
            // set before the dialog is shown.
            deleteSaveSoltMenu.gameObject.GetComponent<XDataBinder<SoltHeadData>>().SetData(soltData);
            deleteSaveSoltMenu.gameObject.SetActive(true);
        }
        
        /// <summary>
        /// Returns the first row's main button when rows exist, otherwise the back button, so
        /// something is always selectable.
        /// </summary>
        protected override GameObject GetFirstSelected()
        {
            var lineUIs = scrollView.LineListUnsafe;
            if (lineUIs.Count > 0)
            {
                return lineUIs[0].GetComponent<SoltLineUI>().button.gameObject;
            }

            return backBtn.gameObject;
        }
        
        
        
        /// <summary>
        /// Links each row's button and delete controls up to the previous row's button, or the back
        /// button for the first row, and down to the next row's button. Left and right move within
        /// the pair. With three rows, row 1's button goes up to row 0's button, down to row 2's
        /// button, and right to row 1's delete.
        /// </summary>
        private void RefreshNavigation()
        {
            var lineUIs = scrollView.LineListUnsafe;

            for (int i = 0; i < lineUIs.Count; i++)
            {
                var line = lineUIs[i].GetComponent<SoltLineUI>();
                
                var buttonNav = new UnityEngine.UI.Navigation
                {
                    mode = Navigation.Mode.Explicit
                };

                var deleteNav = new UnityEngine.UI.Navigation
                {
                    mode = Navigation.Mode.Explicit
                };

                if (i > 0)
                {
                    var prevButton = lineUIs[i - 1].GetComponent<SoltLineUI>().button;
                    buttonNav.selectOnUp = prevButton;
                    deleteNav.selectOnUp = prevButton;
                }
                else
                {
                    buttonNav.selectOnUp = backBtn;
                    deleteNav.selectOnUp = backBtn;
                }

                if (i < lineUIs.Count - 1)
                {
                    var nextButton = lineUIs[i + 1].GetComponent<SoltLineUI>().button;
                    buttonNav.selectOnDown = nextButton;
                    deleteNav.selectOnDown = nextButton;
                }
                else
                {
                    // The last row has no next row, so down keeps focus on the same control.
                    buttonNav.selectOnDown = line.button;
                    deleteNav.selectOnDown = line.delete;
                }

                buttonNav.selectOnRight = line.delete;
                deleteNav.selectOnLeft = line.button;

                line.delete.navigation = deleteNav;
                line.button.navigation = buttonNav;

                // Back's down link is set only while a first row exists; with no rows, back keeps
                // its previous navigation.
                if (i == 0)
                {
                    var backNav = new UnityEngine.UI.Navigation
                    {
                        mode = Navigation.Mode.Explicit,
                        selectOnDown = lineUIs[0].GetComponent<SoltLineUI>().button
                    };

                    backBtn.navigation = backNav;
                }
            }
        }
        /// <summary>
        /// Passes the slot id to GameManager.LoadGame.
        /// </summary>
        private void Load(string id)
        {
            SingletonEntity<GameManager>.Instance.LoadGame(id);
        }
    }
}
