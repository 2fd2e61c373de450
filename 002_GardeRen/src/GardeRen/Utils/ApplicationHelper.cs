/*
 * Static wrappers over Unity's application paths, plus a replay folder under the persistent data
 * path.
 */
using GardeRen.Core;
using UnityEngine;

namespace GardeRen.Utils
{
    public class ApplicationHelper
    {
        public const string SwitchSaveDataName = "SaveDatas";
        public static string dataPath
        {
            get { return UnityEngine.Application.dataPath; }
        }


        public static string persistentDataPath
        {
            get { return UnityEngine.Application.persistentDataPath; }
        }

        public static string temporaryCachePath
        {
            get { return UnityEngine.Application.temporaryCachePath; }
        }

        public static string replayFilePath
        {
            // Built by string concatenation with a forward slash, so the result uses / whatever
            // the platform.
            get { return UnityEngine.Application.persistentDataPath + "/Saves/ReplayFiles"; }
        }

        /// <summary>
        /// Returns false without saving anything.
        /// </summary>
        public static bool SaveSwitchSaveData()
        {
            return false;
        }
    }

}
