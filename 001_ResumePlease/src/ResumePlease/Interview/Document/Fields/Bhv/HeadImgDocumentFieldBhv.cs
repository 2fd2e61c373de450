/*
 * A field view that creates a character head-image UI component from a serialized prefab under its
 * own transform. The component is created lazily, on the first request, and later calls return the
 * same instance.
 */
using ResumePlease.UI.Interview.Components;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ResumePlease.Interview.Document.Fields.Bhv
{
    public class HeadImgDocumentFieldBhv : CustomDocumentFieldBhv
    {
        [SerializeField] private GameObject characterHeadImgPrefab;

        private CharacterHeadImgUIComponent _headImgUIComponent;
        public CharacterHeadImgUIComponent HeadImgUIComponent => _headImgUIComponent;

        /// <summary>
        /// 懒加载出所有的预制体
        /// </summary>
        public CharacterHeadImgUIComponent GetHeadImgUIComponent()
        {
            // The HeadImgUIComponent property stays null until GetHeadImgUIComponent has been
            // called once.
            if (_headImgUIComponent == null)
            {
                _headImgUIComponent = CreateComponent(characterHeadImgPrefab, transform) as CharacterHeadImgUIComponent;
                RectTransform rt = _headImgUIComponent.GetComponent<RectTransform>();
                // Copies the field's own size and centres the image on the field's midpoint.
                rt.sizeDelta = ((RectTransform)transform).sizeDelta;
                rt.anchorMin = new Vector2(.5f, .5f);
                rt.anchorMax = new Vector2(.5f, .5f);
                rt.anchoredPosition = Vector2.zero;
            }

            return _headImgUIComponent;
        }
    }
}
