/*
 * Pairs an afterwork scene type with the scene object used for it, serializable so it can be
 * edited in the Inspector.
 */
using System;
using UnityEngine;

namespace ResumePlease.UI
{
    [Serializable]
    public class AfterworkSceneConfig
    {
        public AfterworkScene type;

        public GameObject scene;
    }
}
