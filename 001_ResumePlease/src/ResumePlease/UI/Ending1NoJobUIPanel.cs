/*
 * Ending panel whose first button quits the application and whose second loads the opening scene.
 */
using UnityEngine;
using GardeRen.Core.Singletons;

namespace ResumePlease.UI
{
    public class Ending1NoJobUIPanel : MonoBehaviour
    {
        public UnityEngine.UI.Button button1;
        public UnityEngine.UI.Button button2;

        private void Awake()
        {
            button1.onClick.AddListener(() => { Application.Quit(); });
            button2.onClick.AddListener(()=>
            {
                SingletonEntity<GameSceneManager>.Instance.LoadScene("OpeningScene");
            });
        }
    }
}
