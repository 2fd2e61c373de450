/*
 * Returns to the start screen when backToMain is clicked, after resetting Time.timeScale to 1.
 * While an InterviewManager exists, the loading panel covers the switch: all panels are disposed,
 * the interview singleton is destroyed, the Start panel is pushed, and then the panel hides.
 * Otherwise the "Game" scene is loaded, with callbacks that push the Start panel and destroy
 * DormContext.
 */
using ResumePlease;
using ResumePlease.UI;
using UnityEngine;
using UnityEngine.UI;

public class EndButtonController : MonoBehaviour
{
    public Button backToMain;

    void Start()
    {
        backToMain.onClick.AddListener(BackToMainMenu);
    }

    public void BackToMainMenu()
    {
        Time.timeScale = 1f;
        if (GardeRen.Core.Singletons.SingletonEntity<ResumePlease.Interview.InterviewManager>.HasInstance())
        {
            LoadingPanel.Instance.Show(() =>
            {
                GardeRen.Core.Singletons.SingletonEntity<GameUIManager>.Instance.DisposeAllPanel();
                GardeRen.Core.Singletons.SingletonEntity<ResumePlease.Interview.InterviewManager>.DestroyInstance();
                GardeRen.Core.Singletons.SingletonEntity<GameUIManager>.Instance.PushPanel(UIPanelEnum.Start);
                LoadingPanel.Instance.Hide();
            });
        }
        else
        {
            GardeRen.Core.Singletons.SingletonEntity<GameSceneManager>.Instance.LoadScene("Game", () =>
            {
                GardeRen.Core.Singletons.SingletonEntity<GameUIManager>.Instance.PushPanel(UIPanelEnum.Start);
            }, () =>
            {
                GardeRen.Core.Singletons.SingletonEntity<ResumePlease.DormSystem.DormContext>.DestroyInstance();
            });

        }

    }

}
