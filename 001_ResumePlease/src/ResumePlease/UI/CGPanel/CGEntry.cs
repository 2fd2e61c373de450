/*
 * Serializable pairing of a game ending with its list of CG sprites.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace ResumePlease.UI.CGPanel
{
    [Serializable]
    public class CGEntry
    {
        public GameEndingEnum gameEnding;
        public List<Sprite> cgSprites;
    }
}
