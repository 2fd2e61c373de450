/*
 * Its back button reloads the Game scene and passes a callback that pushes the Start panel.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GardeRen.Core.Singletons;
using Object = UnityEngine.Object;

namespace ResumePlease.UI.Temp
{
    public class EndGameUI:UIBehaviour
    {
        public Button backHome;
        protected override void Awake()
        {
            backHome.onClick.AddListener(()=>
                SingletonEntity<GameSceneManager>.Instance.LoadScene("Game",
                        ()=>{GameUIManager.Instance.PushPanel(UIPanelEnum.Start);}
                    )
            );
        }
    }
}
