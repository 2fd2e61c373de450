/*
 * Draws a layered character head inside a UI element. A HeadImg model supplies the layers, and
 * each layer's sprites become child Images under a parent object matched by layer type. The model
 * comes either from SetHeadImg or, with manualControl, is built on awake from inspector layers or
 * the generator. Refresh clears the previous picture and rebuilds every layer. It also records the
 * Image in the Mouth slot so the mouth can later be swapped for a trash or electric variant. An
 * electric swap can instead replace the BackHair layer through CoverSlot, and isElectric blocks
 * further swaps until a new head is set.
 */
using ResumePlease.Interview;
using ResumePlease.Interview.Character;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Level;
using System;
using System.Collections.Generic;
using GardeRen.Core;
using UnityEngine;
using UnityEngine.UI;

namespace ResumePlease.UI.Interview.Components
{
    public class CharacterHeadImgUIComponent : GameUIComponentBhv
    {
        /// <summary>
        /// When set, OnCmpAwake builds and shows a head by itself; otherwise nothing appears until
        /// SetHeadImg is called from outside.
        /// </summary>
        public bool manualControl;
        public bool customImage; // 使用自定义图像而非配置文件
        public InterviewCharacterSo characterSo;
        /// <summary>
        /// Passed to HeadImgGenerator.GeneratorSpecial only on the manual, non-custom path.
        /// </summary>
        public bool illegalHeader;
        [Serializable]
        public class CustomImageHeadImgList
        {
            public Sprite sprite;
            public HeadImg.LayerType layerType;
        }
        /// <summary>
        /// Read only on the manual custom path, where each entry becomes one HeadImg layer holding
        /// a single sprite with no slot type.
        /// </summary>
        public List<CustomImageHeadImgList> customLayers;
        /// <summary>
        /// Animator state played whenever SetHeadImg is asked to animate.
        /// </summary>
        public string animationName = "HeadImgAnimation";

        [Serializable]
        public class LayerModel
        {
            //图层基础类型: 工牌底色, 头发，耳朵，眼睛，鼻子，嘴，配饰1，配饰2，工牌头像，工牌文字
            public GameObject layerParent;// 图层父物体
            public HeadImg.LayerType layerType = HeadImg.LayerType.Custom;// 图层类型
        }
        /// <summary>
        /// Refresh matches HeadImg layers to these entries by layer type, taking the first match.
        /// For a type not yet listed it appends a new entry with a fresh child object, so the list
        /// grows as new types appear.
        /// </summary>
        public List<LayerModel> layerModels = new List<LayerModel>();

        public Animator animator;

        private HeadImg headImg;
        /// <summary>
        /// Last Image built for a sprite whose slot type is Mouth; the trash and electric mouth
        /// swaps change this image's sprite.
        /// </summary>
        private Image mouthImage;

        private List<Image> images = new List<Image>();

        /// <summary>
        /// Size of this component's RectTransform, captured at each Refresh and given to every
        /// layer parent and image so all layers cover the same area.
        /// </summary>
        private Vector2 _sizeDelta;

        /// <summary>
        /// Set once an electric mouth or head is applied; it blocks the trash mouth and further
        /// electric swaps until SetHeadImg clears it.
        /// </summary>
        private bool isElectric = false;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();

            if (manualControl)
            {
                if (customImage)
                {
                    // 根据customLayers创建一个HeadImg模型
                    HeadImg headImg = new HeadImg();
                    foreach (var customLayer in customLayers)
                    {
                        HeadImg.LayerModel layerModel = new HeadImg.LayerModel();
                        layerModel.layerType = customLayer.layerType;
                        layerModel.sprites.Add(new HeadImg.LayerModel.SpriteModel()
                        {
                            sprite = customLayer.sprite,
                            soltType = HeadImgSpriteSoltType.None
                        });
                        headImg.layers.Add(layerModel);
                    }
                    SetHeadImg(headImg, true);
                }
                else
                {
                    SetHeadImg(HeadImgGenerator.GeneratorSpecial(characterSo.config, illegalHeader), true);
                }
            }
        }

        /// <summary>
        /// Stores the model, clears the electric flag and rebuilds every layer before animating.
        /// With subscribeTrash the component waits for one interview operation, handled by
        /// InterviewOperate.
        /// </summary>
        public void SetHeadImg(HeadImg headImg, bool playAnimation = true, bool subscribeTrash = false)
        {
            this.headImg = headImg;
            isElectric = false;
            Refresh();

            if (playAnimation)
            {
                animator.enabled = true;
                animator.Play(animationName);
            }
            else if (animator != null)
            {
                animator.enabled = false;
            }

            if (subscribeTrash)
            {
                LevelManager.Instance.Subscribe<Event_InterviewOperate>(InterviewOperate);
            }
        }

        /// <summary>
        /// Does nothing without a mouth image, when the trash mouth is already shown, after an
        /// electric swap, or when the model has no trash mouth.
        /// </summary>
        public void SetMouseSpriteToTrashMouth()
        {
            if (mouthImage == null) return;
            if (mouthImage.sprite == headImg.trashMouth) return;
            if (isElectric) return;
            if (headImg.trashMouth != null)
            {
                mouthImage.sprite = headImg.trashMouth;
            }
        }

        public void SetMouseSpriteToElectricMouth()
        {
            if (isElectric) return;
            // With isElectricReplaceHead, the BackHair layer's content is replaced by the electric
            // head sprite and the mouth is left alone. If electricHead is missing, nothing changes
            // and the flag stays clear.
            if (headImg.isElectricReplaceHead)
            {
                if (headImg.electricHead == null) return;
                foreach (var layerModel in layerModels)
                {
                    if (layerModel.layerType == HeadImg.LayerType.BackHair)
                    {
                        CoverSlot(layerModel.layerType, headImg.electricHead);
                    }
                }
                isElectric = true;
                return;
            }


            if (mouthImage != null && headImg.electricMouth != null)
            {
                mouthImage.sprite = headImg.electricMouth;
                isElectric = true;
            }

        }

        /// <summary>
        /// Replaces whatever a layer shows with one sprite, throwing when no layer model of that
        /// type exists or its parent is unset.
        /// </summary>
        public void CoverSlot(HeadImg.LayerType layerType, Sprite sprite)
        {
            // 找到对应的LayerModel
            LayerModel layerModel = layerModels.Find(item => item.layerType == layerType);

            if (layerModel == null)
            {
                throw new Exception($"没有找到LayerType为{layerType}的LayerModel");
            }

            if (layerModel.layerParent == null)
            {
                throw new Exception($"LayerModel的layerParent为空，LayerType为{layerType}");
            }

            // 清空原有的图像
            foreach (Transform child in layerModel.layerParent.transform)
            {
                Destroy(child.gameObject);
            }

            AddImage(
                layerModel.layerParent.transform,
                new HeadImg.LayerModel.SpriteModel()
                {
                    sprite = sprite,
                    soltType = HeadImgSpriteSoltType.None
                },
                false
            );
        }

        /// <summary>
        /// Clears the children of every known layer parent, then rebuilds from headImg; a null
        /// model leaves the head empty.
        /// </summary>
        private void Refresh()
        {
            _sizeDelta = GetComponent<RectTransform>().sizeDelta;

            // 清空上一张图
            foreach (var layerModel in layerModels)
            {
                if (layerModel.layerParent != null)
                {
                    foreach (Transform child in layerModel.layerParent.transform)
                    {
                        Destroy(child.gameObject);
                    }
                }
            }

            if (headImg == null) return;
            // Walks layers from last to first. Newly created layer objects are appended as the
            // last child, and Unity UI draws later siblings on top, so among new layers the first
            // entry of headImg.layers ends up drawn above the rest.
            for (int i = headImg.layers.Count - 1; i >= 0; i--)
            {
                HeadImg.LayerModel item = headImg.layers[i];
                GameObject layerParent = null;
                // 如果layerModels没有该类型的图层，创建一个新的图层
                if (layerModels.Find(item1 => item1.layerType == item.layerType) == null)
                {
                    // 创建新的图层
                    layerParent = new GameObject(item.layerType.ToString());
                    layerParent.AddComponent<RectTransform>();
                    layerParent.transform.SetParent(transform, false);
                    layerModels.Add(new LayerModel
                    {
                        layerType = item.layerType,
                        layerParent = layerParent
                    });
                }
                else
                {
                    layerParent = layerModels.Find(item1 => item1.layerType == item.layerType).layerParent;
                }

                layerParent.GetComponent<RectTransform>().sizeDelta =_sizeDelta;

                // 创建该类型的图层
                if (layerParent == null)
                {
                    throw new Exception($"LayerParent is null for layer: {item.layerType}");
                }

                foreach (HeadImg.LayerModel.SpriteModel spriteModel in item.sprites)
                {
                    if (spriteModel != null)
                    {
                        // Passing true makes an illegal sprite replace the normal one rather than
                        // being stacked over it.
                        Image image = AddImage(layerParent.transform, spriteModel, true);
                        if (spriteModel.soltType == HeadImgSpriteSoltType.Mouse)
                        {
                            mouthImage = image;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles only one event: it unsubscribes after the first operation whether or not the
        /// record was trashed.
        /// </summary>
        private void InterviewOperate(Event_InterviewOperate operate)
        {
            if (operate.record.Trash)
            {
                SetMouseSpriteToTrashMouth();
            }
            LevelManager.Instance.UnSubscribe<Event_InterviewOperate>(InterviewOperate);
        }

        /// <summary>
        /// Builds a holder object under parent with the Image as its child, sized to _sizeDelta and
        /// placed at the anchor. Returns that Image, or null for a null model.
        /// </summary>
        private Image AddImage(Transform parent, HeadImg.LayerModel.SpriteModel spriteModel, bool illegalOverrideExisting)
        {
            if (spriteModel == null)
            {
                return null;
            }

            // 基础图
            GameObject baseImageObj = new GameObject();
            baseImageObj.transform.SetParent(parent, false);

            // 创建新的GameObject来承载Image组件
            GameObject imageObj = new GameObject();
            imageObj.transform.SetParent(baseImageObj.transform, false);  // 设置为base图的子元素

            // 添加Image组件并设置sprite
            Image image = imageObj.AddComponent<Image>();
            image.sprite = spriteModel.sprite;
            RectTransform rectTransform = imageObj.GetComponent<RectTransform>();
            rectTransform.sizeDelta = _sizeDelta;
            rectTransform.anchoredPosition = new Vector2(0, 0);

            // 底紧图
            if (spriteModel.illegalSprite != null)
            {
                // True swaps the normal sprite for the illegal one. False adds a second Image
                // after it under the same holder, so the illegal sprite is drawn over the normal
                // one.
                if (illegalOverrideExisting)
                {
                    image.sprite = spriteModel.illegalSprite;
                }
                else
                {
                    GameObject illegalImageObj = new GameObject();
                    illegalImageObj.transform.SetParent(baseImageObj.transform, false);

                    Image illegalImage = illegalImageObj.AddComponent<Image>();
                    illegalImage.sprite = spriteModel.illegalSprite;
                    RectTransform illegalRectTransform = illegalImageObj.GetComponent<RectTransform>();
                    illegalRectTransform.sizeDelta = _sizeDelta;
                    illegalRectTransform.anchoredPosition = new Vector2(0, 0);
                }
            }

            return image;
        }
    }
}
