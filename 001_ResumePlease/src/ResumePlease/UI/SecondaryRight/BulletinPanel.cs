/*
 * The first time the panel is enabled, it instantiates a tutorial under contentParent: the level's
 * own prefab when customTutorial is set, otherwise the global default. It then centres the
 * tutorial.
 */
using ResumePlease.Interview.Level;
using UnityEngine;
using GardeRen.Core.Singletons;

namespace ResumePlease.UI.SecondaryRight
{
    public class BulletinPanel : GameUIComponentBhv
    {
        public Transform contentParent;
        private bool _initialized;

        public override void OnCmpEnable()
        {
            base.OnCmpEnable();
            // The flag belongs to this instance, so later enables keep the first tutorial instead
            // of stacking copies.
            if (_initialized)
            {
                return;
            }

            _initialized = true;

            var config = LevelManager.Instance.LevelConfig;
            var tutorial = Instantiate(config.customTutorial ? config.tutorialPrefab : GameManager.Instance.setting.defaultTutorialPrefab, contentParent);
            tutorial.GetComponent<RectTransform>().localPosition = Vector3.zero;
        }
    }
}
