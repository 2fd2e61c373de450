using System;
using System.Collections.Generic;
using static ResumePlease.Interview.Character.HeadImg;
using UnityEngine;
using GardeRen.ConfigSo;
using GardeRen4unity;

/// <summary>
/// Head image template asset and config. A template is a list of layers. Each layer has a layer
/// type, Custom by default, and a list of slots; each slot holds a direct sprite, a reference to a
/// HeadImgSoltSo and a sprite slot type, with isSprite as a flag. The config also holds a trash
/// mouth sprite and electric mouth and head sprites with a replace flag. SpecialLayerModel has the
/// same shape as LayerModel. Created assets copy their name into id and are named
/// "HeadImgTemplete_" plus the id.
/// </summary>
[Serializable]
[CreateAssetMenu(fileName = "HeadImgTempleteSo", menuName = "ResumePlease/HeadImgTemplete")]
public class HeadImgTempleteSo : GameScriptableObject
{
    public HeadImgTempleteConfig config;

    public override BaseConfigSo Config => config;

    public override Type ConfigType => config.GetType();

    public override void OnCreated(string name)
    {
        config.id = name;
    }

    public override string GetFileName(string id)
    {
        return "HeadImgTemplete_" + id;
    }
}

[Serializable]
public class HeadImgTempleteConfig : BaseConfigSo
{
    public string id;
    public bool enable = true;
    public List<LayerModel> headImgLayers = new List<LayerModel>();
    public Sprite trashMouth;
    public bool isElectricReplaceHead;
    public Sprite electricMouth;
    public Sprite electricHead;
    [Serializable]
    public class LayerModel
    {
        public List<SoltModel> soltModels;
        public LayerType layerType = LayerType.Custom;
    }
    [Serializable]
    public class SoltModel
    {
        public bool isSprite;
        public HeadImgSoltSo headImgSlot;
        public Sprite sprite;
        public HeadImgSpriteSoltType soltType;
    }
    
    [Serializable]
    public class SpecialLayerModel
    {
        public List<SoltModel> soltModels;
        public LayerType layerType = LayerType.Custom;
    }
    public string GetID() => id;
    public bool IsEnable() => enable;
}
