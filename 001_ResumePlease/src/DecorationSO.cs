/*
 * Wraps a DecorationConfig in a game ScriptableObject. A new asset's name is copied into the
 * config id, and files are named "Decoration_" plus the id.
 */
using System;
using UnityEngine;
using GardeRen.ConfigSo;
using GardeRen4unity;


[Serializable]
[CreateAssetMenu(fileName = "DecorationSo", menuName = "ResumePlease/DecorationConfig")]
public class DecorationSO : GameScriptableObject
{
    public DecorationConfig config;

    public override BaseConfigSo Config => config;

    public override Type ConfigType => config.GetType();

    public override void OnCreated(string name)
    {
        config.id = name;
    }

    public override string GetFileName(string id)
    {
        return "Decoration_" + id;
    }
}
