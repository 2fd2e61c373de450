/*
 * Data for one displayed dialog line, passed to the dialog manager; the defaults are
 * characterIndex -1, autoNext true and nextTime 0.5.
 */
using GardeRen4unity.Localization;
using UnityEngine;

namespace GardeRen4unity.DialogSystem
{
    public class DialogTextConfig
    {
        public LocalizationLabel1 label;
        public int characterIndex = -1;
        public bool autoNext = true;
        public float nextTime = 0.5f;
        public bool changeCharacterHeadImage;
        public Sprite headImage;
        public object[] objParams;
    }

}
