/*
 * Static shortcuts that pass setup, loading from save data, removal of all models and entity
 * initialization straight to UTriggerManager.Instance, resolving Instance again on each call.
 */
using System.Collections.Generic;

namespace GardeRen.UTrigger
{
    /// <summary>
    /// UTriggerManager.Instance的快捷方式
    /// </summary>
    public static class UTM
    {
        public static void Setup(List<UTriggerConfig> configObjects) => UTriggerManager.Instance.Setup(configObjects);
        public static void Load(UTriggerContextSaveData saveData) => UTriggerManager.Instance.Load(saveData);
        public static void RemoveAllUTriggerModel() => UTriggerManager.Instance.RemoveAllUTriggerModel();
        public static void InitializeUTriggerEntities() => UTriggerManager.Instance.InitializeUTriggerEntities();
    }
}
