/*
 * Builds a paged gallery of CG thumbnails, six per page, from a serialized list of ending entries.
 * ShowPage clamps the requested page, and RefreshCurrentPage rebuilds that page's thumbnails from
 * scratch. A thumbnail is locked when its ending has no positive count in the save data, and
 * unlocked ones open the CG display. The arrows move one page at a time and appear only when a
 * neighbouring page exists. Entering the panel returns to the first page.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;
using GardeRen4unity;
using GardeRen4unity.Extensions;
namespace ResumePlease.UI.CGPanel
{
    public class CGUIPanel : GameUIPanelBhv
    {
        private const int EntriesPerPage = 6;
        [SerializeField] private List<CGEntry> _cgEntries = new();
        [SerializeField] private GameObject _cgEntryPrefab;
        [SerializeField] private Transform _cgEntryParent;
        [SerializeField] private CGDisplayUI _cgDisplayUI;
        [SerializeField] private Button _backButton;
        [SerializeField] private Button _rightArrow;
        [SerializeField] private Button _leftArrow;
        private int _currentPageIndex;

        public override UIPanelEnum PanelType => UIPanelEnum.CGPanel;

        public override void OnStart()
        {
            base.OnStart();
            _currentPageIndex = 0;
            RefreshCurrentPage();
            _backButton.onClick.AddListener(() => { GameUIManager.Instance.PopPanel(); });
            _rightArrow.onClick.AddListener(ShowNextPage);
            _leftArrow.onClick.AddListener(ShowPreviousPage);
        }

        public override void OnEnter(params object[] list)
        {
            base.OnEnter(list);
            ShowPage(0);
            CursorManager.Instance.SetVimCursorState(true);
            GameInputController.Instance.SetUiNavigateEnabled(false);
        }

        private void ShowPreviousPage()
        {
            ShowPage(_currentPageIndex - 1);
        }

        private void ShowNextPage()
        {
            ShowPage(_currentPageIndex + 1);
        }

        private void ShowPage(int pageIndex)
        {
            int totalPageCount = GetTotalPageCount();
            // With no entries there are zero pages, and clamping to totalPageCount - 1 would give
            // -1. So the index is pinned to 0, and the empty page is still refreshed.
            if (totalPageCount <= 0)
            {
                _currentPageIndex = 0;
                RefreshCurrentPage();
                return;
            }

            _currentPageIndex = Mathf.Clamp(pageIndex, 0, totalPageCount - 1);
            RefreshCurrentPage();
        }

        private void RefreshCurrentPage()
        {
            // The page is rebuilt rather than updated, so each refresh creates fresh entries from
            // the prefab.
            _cgEntryParent.DestroyChildren();

            int startIndex = _currentPageIndex * EntriesPerPage;
            // For example, 13 entries on page 2 give start 12 and end min(18, 13) = 13, which is
            // one thumbnail.
            int endIndex = Mathf.Min(startIndex + EntriesPerPage, _cgEntries.Count);

            for (int i = startIndex; i < endIndex; i++)
            {
                CGEntry entry = _cgEntries[i];
                GameSaveManager saveManager = GameSaveManager.Instance;
                int unlockCount = 0;
                // An ending missing from endingData leaves unlockCount at 0, which counts as
                // locked.
                saveManager.PlayerData.statisticData.endingData.TryGetValue(entry.gameEnding, out  unlockCount);
                bool isLocked = unlockCount <= 0;
                GameObject entryObject = UnityEngine.Object.Instantiate(_cgEntryPrefab, _cgEntryParent);
                CGEntryUI cgEntryUI = entryObject.GetComponent<CGEntryUI>();
                // The first sprite is the thumbnail, so each entry needs at least one sprite. The
                // lambda captures the entry of its own iteration, so each button opens its own CG.
                cgEntryUI.SetCG(isLocked, entry.cgSprites[0], () => { _cgDisplayUI.ShowCG(entry); });
            }

            UpdateArrowState();
        }

        private void UpdateArrowState()
        {
            int totalPageCount = GetTotalPageCount();
            bool hasPages = totalPageCount > 1;

            _leftArrow.gameObject.SetActive(hasPages && _currentPageIndex > 0);
            _rightArrow.gameObject.SetActive(hasPages && _currentPageIndex < totalPageCount - 1);
        }

        private int GetTotalPageCount()
        {
            // Float division rounds a partial page up, so 13 entries make ceil(13 / 6) = 3 pages.
            return Mathf.CeilToInt(_cgEntries.Count / (float)EntriesPerPage);
        }
    }
}
