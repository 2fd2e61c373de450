/*
 * Builds HeadImg portraits from head-image template configs. The template list and id dictionary
 * are loaded from GameConfigManager lazily, guarded by the initial flag. Special characters get a
 * template by id or from their own config, while normal ones get a random or weighted template.
 * The core Generator copies the template's mouth and head sprites and may pick one slot to carry
 * an illegal sprite. It then fills each layer's slots from a fixed sprite or a random sprite of
 * the slot config, dropping slots left without a sprite.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ResumePlease.Interview.Configs;
using GardeRen;
using GardeRen.Core.Singletons;
using GardeRen.Utils.Extensions;
using Random = UnityEngine.Random;


namespace ResumePlease.Interview.Character
{
    public static class HeadImgGenerator
    {
        /// <summary>
        /// Set after Init runs; each entry point checks it before touching the template
        /// collections.
        /// </summary>
        private static bool initial = false;
        private static List<HeadImgTempleteConfig> headImgTempleteConfigs = new List<HeadImgTempleteConfig>();
        private static Dictionary<string, HeadImgTempleteConfig> headImgTempleteDictionary;

        private static void Init()
        {
            headImgTempleteConfigs = SingletonEntity<GameConfigManager>.Instance.GetConfigList<HeadImgTempleteConfig>();

            headImgTempleteDictionary = SingletonEntity<GameConfigManager>.Instance.GetConfigDict<HeadImgTempleteConfig>();
        }

        #region 
        // 特殊角色生成头像
        public static HeadImg GeneratorSpecial(InterviewCharacterConfig config, bool illegal)
        {
            // Without a custom template, the special config's name is used as the template id.
            if (!config.generate.image.customTemplete)
            {
                return GeneratorSpecial(config.specialConfig.name, illegal);
            }
            else
            {
                return GeneratorSpecial(config.generate.image.specialTemplate.config, illegal);
            }
        }

        public static HeadImg GeneratorSpecial(HeadImgTempleteConfig headImgTempleteConfig, bool illegal)
        {
            if (!initial)
            {
                Init();
                initial = true;
            }
            return Generator(null, 0, 0, headImgTempleteConfig, illegal);
        }

        private static HeadImg GeneratorSpecial(string specialId, bool illegal)
        {
            if (!initial)
            {
                Init();
                initial = true;
            }
            // An unknown id leaves temp null, which throws an exception naming that id.
            headImgTempleteDictionary.TryGetValue(specialId, out HeadImgTempleteConfig temp);
            if (temp == null)
            {
                throw new Exception("未找到特殊角色头像模板:" + specialId);
            }
            return Generator(null, 0, 0, temp, illegal);
        }
        #endregion

        // 从CharacterEntity数据生成Head
        public static HeadImg Generator(CharacterEntity character)
        {
            CharacterGenerateImageConfig imageConfig = character.Config.generate.image;
            // Picks a template entry weighted by each entry's weight field.
            var template = imageConfig.templates.GetRandomItemByWeight(item => item.weight)?.template;
            return Generator(character.information.school, imageConfig.satchelShow, imageConfig.decoShow, template.config, character.information.illegalHeader);
        }

        // 普通角色生成头像
        public static HeadImg Generator(SchoolConfig school, float satchelShow, float decoShow, bool illegal)
        {
            if (!initial)
            {
                Init();
                initial = true;
            }

            // A uniform pick from all loaded templates that ignores any weight.
            var headImgTempleteConfig = headImgTempleteConfigs.GetRandomItem();
            return Generator(school, satchelShow, decoShow, headImgTempleteConfig, illegal);
        }

        public static HeadImg Generator(SchoolConfig school, float satchelShow, float decoShow, HeadImgTempleteConfig headImgTempleteConfig, bool illegal)
        {
            if (!initial)
            {
                Init();
                initial = true;
            }
            if (headImgTempleteConfig == null)
            {
                throw new Exception("HeadImgTempleteConfig is null");
            }
            var result = new HeadImg();
            result.trashMouth = headImgTempleteConfig.trashMouth;
            result.electricMouth = headImgTempleteConfig.electricMouth;
            result.isElectricReplaceHead = headImgTempleteConfig.isElectricReplaceHead;
            result.electricHead = headImgTempleteConfig.electricHead;

            // For illegal portraits, one slot is chosen from a random layer that has at least one
            // slot with illegal sprites. Slots sharing that slot's config later receive a random
            // illegal sprite.
            HeadImgTempleteConfig.SoltModel illegalSolt = null;
            if (illegal)
            {//生成非法角色
                var layers = headImgTempleteConfig.headImgLayers.Where(layer =>
                {
                    return layer.soltModels.Any(solt => solt.headImgSlot != null && solt.headImgSlot.config.illegalSprites.Count > 0);
                }).ToList();
                if (layers.Count > 0)
                {
                    illegalSolt = layers.GetRandomItem().soltModels.Where(solt => solt.headImgSlot != null && solt.headImgSlot.config.illegalSprites.Count > 0).ToList().GetRandomItem();
                }

                // If illegal is requested but no slot has illegal sprites, only an error is logged
                // and the portrait is built without one.
                if (illegalSolt == null)
                {
                    Log.Error("一个角色尝试生成头像，但模板" + headImgTempleteConfig.GetID() + "中没没有找到包含可随机非法部件的slot");
                }

            }

            List<HeadImgTempleteConfig.LayerModel> headImgLayers = new List<HeadImgTempleteConfig.LayerModel>(headImgTempleteConfig.headImgLayers);
            foreach (var layer in headImgLayers)
            {
                // Each layer type may appear only once per template; a repeat throws.
                if (result.layers.Find(item => item.layerType == layer.layerType) != null)
                {
                    throw new Exception(string.Format("头像层级重复:{0}", layer.layerType));
                }

                var headImgLayer = new HeadImg.LayerModel();
                // The layer is added before it is filled, so it stays in the result even if all
                // its sprites are dropped.
                result.layers.Add(headImgLayer);

                headImgLayer.layerType = layer.layerType;
                foreach (var solt in layer.soltModels)
                {
                    var sprite = new HeadImg.LayerModel.SpriteModel();
                    if (solt.isSprite)
                    {
                        sprite.soltType = HeadImgSpriteSoltType.None;
                        sprite.sprite = solt.sprite;
                    }
                    else
                    {
                        // Non-sprite slots with no slot config are skipped entirely.
                        if (solt.headImgSlot == null) continue;
                        sprite.soltType = solt.soltType;
                        switch (solt.soltType)
                        {
                            // Show roll example: with satchelShow 0.3, a roll of 0.25 shows a
                            // sprite, while a roll of 0.6 leaves it null and the slot is dropped
                            // below. A value of 1 always shows; 0 shows only on a roll of exactly
                            // 0, which is what the special generators pass.
                            case HeadImgSpriteSoltType.Satchel: if (satchelShow >= Random.Range(0f, 1f)) sprite.sprite = sw(solt.headImgSlot.config); break;
                            case HeadImgSpriteSoltType.Deco: if (decoShow >= Random.Range(0f, 1f)) sprite.sprite = sw(solt.headImgSlot.config); break;
                            // Uniform sprites are limited to names containing the school id; with
                            // no school, any sprite of the slot may be picked.
                            case HeadImgSpriteSoltType.Uniform: sprite.sprite = sw(solt.headImgSlot.config, school == null ? null : school.GetID()); break;
                            case HeadImgSpriteSoltType.Mouse: sprite.sprite = sw(solt.headImgSlot.config); break;
                            default: sprite.sprite = sw(solt.headImgSlot.config); break;
                        }

                        // Matching is by slot config id, so every slot sharing the chosen config
                        // gets its own random illegal sprite.
                        if (illegal && illegalSolt != null && illegalSolt.headImgSlot.config.GetID() == solt.headImgSlot.config.GetID())
                        {
                            sprite.illegalSprite = illegalSolt.headImgSlot.config.illegalSprites.GetRandomItem();
                        }

                    }
                    // Slots whose sprite stayed null, from a failed show roll or a fixed slot
                    // without a sprite, are not added.
                    if (sprite.sprite != null)
                    {
                        headImgLayer.sprites.Add(sprite);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Picks a random sprite from the slot. When contains is given, only names containing it
        /// are considered; if none match, it logs an error and falls back to the whole list.
        /// </summary>
        internal static UnityEngine.Sprite sw(HeadImgSoltConfig slot, string contains = null)
        {
            if (!string.IsNullOrEmpty(contains))
            {
                var list = slot.sprites.Where(item => item.name.Contains(contains)).ToList();
                if (list.Count > 0)
                {
                    return list.GetRandomItem();
                }
                else
                {
                    Log.Error("尝试从slot:" + slot.GetID() + "中随机包含" + contains + "的图片，但没有找到");
                }
            }

            return slot.sprites.GetRandomItem();
        }
    }
}
