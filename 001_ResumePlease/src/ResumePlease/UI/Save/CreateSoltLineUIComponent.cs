/*
 * Gives its button a handler that asks the save manager for a new save slot and then asks the UI
 * manager for its topmost panel.
 */
using GardeRen.Core.Singletons;
using UnityEngine.UI;
using ResumePlease;

namespace ResumePlease.UI.Save
{
    public class CreateSoltLineUIComponent : GameUIComponentBhv
    {
        public Button button;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            button.onClick.AddListener(() => { CreateNew(); });
        }

        private void CreateNew()
        {
            //创建存档的按下后响应函数
            SingletonEntity<GameSaveManager>.Instance.SaveNewSolt();
            SingletonEntity<GameUIManager>.Instance.GetTopmostPanel();
        }
    }
}
