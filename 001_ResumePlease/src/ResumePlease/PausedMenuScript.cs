/*
 * Toggles a pause menu with the Escape key and handles leaving the scene from it. Pause and Resume
 * switch the menu object, Time.timeScale and a static pause flag together. Every exit path sets
 * the time scale back to 1 before changing scene or panels. BackToMainMenu takes one of two routes
 * depending on whether an InterviewManager exists.
 */
using ResumePlease.Interview;
using ResumePlease.UI.Interview.SecondaryPanel;
using ResumePlease.UI;
using UnityEngine;
using UnityEngine.Serialization;
using GardeRen.Core.Singletons;
using UnityEngine.SceneManagement;


namespace ResumePlease
{
    public class PausedMenuScript : MonoBehaviour
    {
        /// <summary>
        /// This flag is separate from PausedMenuInterview.GameIsPaused, since each class has its
        /// own static.
        /// </summary>
        public static bool GameIsPaused = false;

        public GameObject PausedMenuUI;
        
        void Update()
        {
            // Fires on key release, so once per press.
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                if (GameIsPaused)
                {
                    Resume();
                }
                else
                {
                    Pause();
                }
            }
        }

        public void Resume()
        {
            PausedMenuUI.SetActive(false);
            Time.timeScale = 1f;
            GameIsPaused = false;
        }

        public void Pause()
        {
            PausedMenuUI.SetActive(true);
            Time.timeScale = 0f;
            GameIsPaused = true;
        }

        public void SaveMenu()
        {
            // Time.timeScale is global and survives a scene load, so it is reset here or the new
            // scene would start frozen.
            Time.timeScale = 1f;
            SceneManager.LoadScene("SaveMenu");
        }

        public void QuitGame()
        {
            Application.Quit();
        }

        public void BackToMainMenu()
        {
            Time.timeScale = 1f;
            GameIsPaused = false;
            if (SingletonEntity<InterviewManager>.HasInstance())
            {
                // In the interview case no scene is loaded: behind the loading panel the open
                // panels are disposed, the InterviewManager is destroyed and the Start panel is
                // pushed in the current scene.
                LoadingPanel.Instance.Show(() =>
                {
                    SingletonEntity<GameUIManager>.Instance.DisposeAllPanel();
                    SingletonEntity<InterviewManager>.DestroyInstance();

                    // Show start menu
                    SingletonEntity<GameUIManager>.Instance.PushPanel(UIPanelEnum.Start);
                    LoadingPanel.Instance.Hide();
                });
                return;
            }
            
            SingletonEntity<GameSceneManager>.Instance.LoadScene("Game", () =>
            {
                SingletonEntity<GameUIManager>.Instance.PushPanel(UIPanelEnum.Start);
            }, () =>
            {
                SingletonEntity<GameUIManager>.Instance.DisposeAllPanel();
                SingletonEntity<ResumePlease.DormSystem.DormContext>.DestroyInstance();
            });
        }
    }
}
