/*
 * Holds a generated head portrait as ordered layers of sprites. Each sprite may be paired with an
 * alternative illegal sprite, and the portrait also carries the mouth and head sprites used by the
 * trash and electric variants. Random builds a new instance through HeadImgGenerator. With a
 * character, it uses the character's weighted template, school and show chances; without one, it
 * uses a random template and even chances.
 */
using System;
using System.Collections.Generic;
using ResumePlease.Interview.Configs;
using UnityEngine;
using UnityEngine.UI;
using GardeRen;
using GardeRen.Core.Singletons;
using GardeRen.Utils.Extensions;

using Random = UnityEngine.Random;

namespace ResumePlease.Interview.Character
{
    public class HeadImg
    {
        public enum LayerType
        {
            Custom = 1000,
            BackHair = 2000,
            FrontHair = 3000
        }
        public Sprite trashMouth;
        public bool isElectricReplaceHead;
        public Sprite electricMouth;
        public Sprite electricHead;
        public class LayerModel
        {
            public LayerType layerType = HeadImg.LayerType.Custom;

            public List<SpriteModel> sprites = new List<SpriteModel>();

            public class SpriteModel
            {
                public Sprite sprite;
                public Sprite illegalSprite;
                /// <summary>
                /// None for fixed sprites; otherwise the kind of slot that chose this sprite.
                /// </summary>
                public HeadImgSpriteSoltType soltType;
            }
        }

        public List<LayerModel> layers = new List<LayerModel>();

        public HeadImg Random(CharacterEntity character = null)
        {
            if (character != null)
            {
                CharacterGenerateImageConfig imageConfig = character.Config.generate.image;
                var template = imageConfig.templates.GetRandomItemByWeight(item => item.weight)?.template;
                return HeadImgGenerator.Generator(character.information.school, imageConfig.satchelShow, imageConfig.decoShow, template.config, character.information.illegalHeader);
            }
            else
            {
                // Without a character: no school, a 0.5 chance each for satchel and deco, and no
                // illegal part.
                return HeadImgGenerator.Generator(null, 0.5f, 0.5f, false);
            }

        }
    }

}
