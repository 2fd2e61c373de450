/*
 * Defines the dialog graph asset: a list of character entries, each identified by a numeric index
 * and shown with either a plain or a localized name, plus a helper that finds the graph's start
 * and end nodes.
 */
using System;
using System.Collections.Generic;
using GardeRen4unity.Localization;
using XNode;
using UnityEngine;


namespace GardeRen4unity.DialogSystem
{
    [Serializable]
    public class XDDialogSystemCharacterConfig
    {
        //-----为了保证ID和配置的独立性，就只用index标识，因为stage依赖chapter，所以直接用字符串存。但是id应该使用sceneid
        //如果同场景id存储会出问题
        public int index;
        public bool localization;
        
        [SerializeField]
        string name;

        [SerializeField]
        LocalizationLabel1 nameLabel;

        /// <summary>
        /// With localization on, the display name comes from nameLabel, while Id still returns the
        /// plain name field.
        /// </summary>
        public string Name => localization ? nameLabel.Value : name;
        
        public string Id => name;
    }

    [CreateAssetMenu(fileName = "Dialog",menuName = "GardeRen/Dialog")]
    public class DialogSystemNodeGraph : NodeGraph
    {
        public static bool showDebug;

        
        public List<XDDialogSystemCharacterConfig> characters = new List<XDDialogSystemCharacterConfig>();
        
        /// <summary>
        /// Gives a new entry one more than the highest index present: indexes 0 and 2 yield 3, and
        /// an empty list yields 0.
        /// </summary>
        private XDDialogSystemCharacterConfig CustomAddFunction()
        {
            var maxIndex = -1;
            foreach (var characterConfig in characters)
            {
                if (characterConfig.index>maxIndex)
                {
                    maxIndex = characterConfig.index;
                }
            }
            
            return new XDDialogSystemCharacterConfig { index = maxIndex + 1 };
        }

        /// <summary>
        /// Scans every node without stopping early, so with several start or end nodes the last of
        /// each in node order is returned; either one stays null when absent.
        /// </summary>
        public void GetStartEndNode(out DialogSystemStartNode startNode,out DialogSystemEndNode endNode)
        {
            startNode = null;
            endNode = null;

            
            foreach (var node in nodes)
            {
                if (node is DialogSystemStartNode sNode)
                {
                    startNode = sNode;
                }
               
                if (node is DialogSystemEndNode eNode)
                {
                    endNode = eNode;
                }
               
            }
        }

    }
}
