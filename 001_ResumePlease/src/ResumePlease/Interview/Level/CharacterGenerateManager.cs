/*
 * Turns a level's character configuration into interview CharacterEntity objects and records how
 * each was made so it can be rebuilt. Handle must run first, splitting LevelConfig.characters into
 * fixed slots and a weighted list. GenerateCharacter prefers the fixed entry for the current
 * _generateIndex, falls back to a weighted pick, seeds UnityEngine.Random and fills an
 * ExportCharacterModel. GenerateWithImport reseeds with the saved seed and rebuilds from the same
 * config. Both paths build the character through CreateCharacterEntity.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Assets.Scripts.ResumePlease;
using ResumePlease.Interview.Character;
using ResumePlease.Interview.Configs;
using UnityEngine;
using GardeRen;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using GardeRen.UTrigger;
using GardeRen.Utils.Extensions;
using Random = UnityEngine.Random;

namespace ResumePlease.Interview.Level
{
    /// <summary>
    /// Save record for one character: the seed given to Random.InitState, which table was used, and
    /// the key or list index within it. configIndex only resolves against tables that Handle built
    /// from the same LevelConfig.
    /// </summary>
    [System.Serializable]
    public class ExportCharacterModel
    {
        public int randomSeed;
        public bool fiexedGenerate;
        public int configIndex;
        public string characterName;
        public int currentDay;
    }

    public class CharacterGenerateManager : Entity
    {
        public Dictionary<int, LevelCharacterGenerateConfig> fixedGenerateDict;

        public List<WeightCharacterGenerateConfigModle> weightGenerates;

        /// <summary>
        /// Counts the characters GenerateCharacter has returned and selects the fixed slot, so the
        /// third call looks up key 2.
        /// </summary>
        int _generateIndex;
        /// <summary>
        /// Set when Handle kept a slot-0 fixed entry for a level with firstIsTutorial;
        /// GenerateCharacter then marks call zero's character as a tutorial, whichever path
        /// produced it.
        /// </summary>
        bool _firstIsTutorial;

        LevelManager levelManager => GetParent<LevelManager>();

        /// <summary>
        /// Replays an export record. Reseeding before CreateCharacterEntity gives the same random
        /// sequence as the original call, so the same config yields the same character. The
        /// UTrigger condition is not rechecked on this path.
        /// </summary>
        public CharacterEntity GenerateWithImport(ExportCharacterModel export)
        {
            CharacterEntity entity = null;

            // 设置随机数
            Random.InitState(export.randomSeed);

            if (export.fiexedGenerate)
            {
                fixedGenerateDict.TryGetValue(export.configIndex, out LevelCharacterGenerateConfig levelModel);
                entity = CreateCharacterEntity(levelModel.character);
            }
            else
            {
                var weightModel = weightGenerates[export.configIndex];
                var levelModel = weightModel.config;

                entity = CreateCharacterEntity(levelModel);
            }

            if (entity == null)
            {
                throw new Exception("导入失败,生成角色为空");
            }

            return entity;
        }

        public CharacterEntity GenerateCharacter(out ExportCharacterModel export)
        {
            export = new ExportCharacterModel();
            CharacterEntity entity = null;
            if (fixedGenerateDict.TryGetValue(_generateIndex, out LevelCharacterGenerateConfig levelModel))
            {
                // 判断 UTrigger是否满足
                if (levelModel.utrigger == null ||
                    SingletonEntity<UTriggerManager>.Instance.WasCompleted(levelModel.utrigger.config))
                {
                    // 设置随机数
                    int seed = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
                    // Draws a new seed from the current generator and reseeds with it, so this
                    // character can be replayed from export.randomSeed alone; the int upper bound
                    // of Random.Range is exclusive, so int.MaxValue itself never occurs.
                    Random.InitState(seed);
                    export.randomSeed = seed;

                    entity = CreateCharacterEntity(levelModel.character);
                    // Export fields beyond the seed are set only on success; after a null result
                    // the weighted fallback below overwrites the seed.
                    if (entity != null)
                    {
                        export.configIndex = this._generateIndex;
                        export.fiexedGenerate = true;
                        export.characterName = entity.information.name;
                        export.currentDay = LevelManager.Instance.LevelConfig.day;
                    }
                }
            }

            // Reached when no fixed entry exists for this slot, its UTrigger is not completed, or
            // creation returned null.
            if (entity == null)
            {
                if (weightGenerates.Count <= 0)
                {
                    throw new Exception("没有权重生成配置");
                }

                var randomModel = weightGenerates.GetRandomItemByWeight(c => c.weight);
                var weightLevelModel = randomModel.config;

                // 设置随机数
                int seed = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
                Random.InitState(seed);
                export.randomSeed = seed;

                entity = CreateCharacterEntity(weightLevelModel);
                if (entity != null)
                {
                    // The model class does not override Equals, so IndexOf finds the picked
                    // instance itself; GenerateWithImport reads this index back.
                    export.configIndex = this.weightGenerates.IndexOf(randomModel);
                    export.fiexedGenerate = false;
                    export.characterName = entity.information.name;
                }
            }

            if (entity == null)
            {
                throw new Exception("没有成功生成出characterEntity");
            }

            if (this._generateIndex == 0 && _firstIsTutorial)
            {
                entity.isTutorial = true;
            }

            this._generateIndex++;
            return entity;
        }

        /// <summary>
        /// Rebuilds both tables from levelConfig.characters. Default entries add every weighted
        /// character, FixedIndex entries claim one slot, and any other type throws.
        /// </summary>
        public void Handle(LevelConfig levelConfig)
        {
            List<LevelCharacterGenerateConfig> characters = levelConfig.characters;
            fixedGenerateDict = new Dictionary<int, LevelCharacterGenerateConfig>();
            weightGenerates = new List<WeightCharacterGenerateConfigModle>();
            foreach (var character in characters)
            {
                switch (character.type)
                {
                    case LevelCharacterGenerateConfig.GenerateEnum.Default:
                        foreach (var characterWithWeightConfig in character.characters)
                        {
                            weightGenerates.Add(new WeightCharacterGenerateConfigModle(
                                characterWithWeightConfig.weight,
                                characterWithWeightConfig.character));
                        }

                        break;
                    case LevelCharacterGenerateConfig.GenerateEnum.FixedIndex:
                        // A duplicate slot index keeps the first entry and logs the later ones.
                        if (fixedGenerateDict.ContainsKey(character.index))
                        {
                            Log.Error("{0}索引已经有个固定会生成的角色了", character.index);
                        }
                        else if (character.index != 0 || //不是第一个
                                 !levelConfig.firstIsTutorial || //一开始不是生成教程的
                                 !SingletonEntity<GameSaveManager>.Instance.GameData.skipTutorial) //跳过教程开关被关闭了
                        {
                            // Example: index 0 with firstIsTutorial and skipTutorial both true
                            // fails all three tests, so slot 0 gets no fixed entry and call zero
                            // is weighted; with skipTutorial false the entry is added and
                            // _firstIsTutorial becomes true.
                            _firstIsTutorial |= character.index == 0 && levelConfig.firstIsTutorial;
                            fixedGenerateDict.Add(character.index, character);
                        }

                        break;
                    default:
                        throw new Exception(string.Format("没有找到{0}类型的角色生成方法", character.type));
                }
            }
        }

        /// <summary>
        /// Creates one character parented to LevelManager.Instance, not to this manager. A special
        /// config whose SpeicalCharacterConfigAttribute id is registered in speicalCharacters gets
        /// that registered type; any other config gets a plain CharacterEntity.
        /// </summary>
        CharacterEntity CreateCharacterEntity(LevelCharacterGenerateConfig.CharacterGenerateConfig generateConfig)
        {
            Debug.Log($"开始生成角色{generateConfig.character.config.GetID()}");
            CharacterEntity characterEntity = null;
            //特殊角色
            if (generateConfig.character.config.special &&
                SingletonEntity<GameAttributeTypeRegistryManager>.Instance.speicalCharacters.TryGetValue(
                    generateConfig.character.config.specialConfig.GetType().GetCustomAttribute<SpeicalCharacterConfigAttribute>()?.id,
                    out Type characterType))
            {
                characterEntity =
                    Entity.CreateWithParent(characterType, LevelManager.Instance, generateConfig.character.config) as CharacterEntity;
            }
            else
            {
                characterEntity = CreateWithParent<CharacterEntity>(LevelManager.Instance, generateConfig.character.config);
            }
            Debug.Log($"开始生成角色信息");
            // The order is information, its faults, head image, documents, their faults,
            // ResetFaultModel, then conversations; each fault handler follows the generation step
            // it pairs with.
            characterEntity.GenerateInformations(generateConfig.character.config);
            characterEntity.HandlerInformationFault(generateConfig.faultConfig);
            characterEntity.GenerateHeadImg(generateConfig.character.config);
            characterEntity.GenerateDocuments();
            characterEntity.HandlerDocumentFault(generateConfig.faultConfig);
            characterEntity.ResetFaultModel();
            characterEntity.SetupConversations();
            return characterEntity;
        }

       

        /// <summary>
        /// Pairs a selection weight with a character config; Handle creates one for each character
        /// listed under a Default-type entry.
        /// </summary>
        public class WeightCharacterGenerateConfigModle
        {
            public int weight;
            public LevelCharacterGenerateConfig.CharacterGenerateConfig config;


            public WeightCharacterGenerateConfigModle(int weight,
                LevelCharacterGenerateConfig.CharacterGenerateConfig config)
            {
                this.weight = weight;
                this.config = config;
            }
        }
    }
}
