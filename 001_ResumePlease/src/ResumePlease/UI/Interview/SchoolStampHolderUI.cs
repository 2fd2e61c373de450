/*
 * Shows the document manager's school stamps in a pool of widgets. Every widget is hidden first,
 * then the first N are shown and bound, one per stamp, so widgets beyond the stamp count stay
 * hidden. Each bound widget shows a one-based number, the localized school name, the stamp's
 * school image and its department area.
 */
using System.Collections.Generic;
using ResumePlease.Interview;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Document.Fields.Bhv;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;
using GardeRen.Core.Singletons;

namespace ResumePlease.UI.Interview
{
    namespace Stamps
    {
        public class SchoolStampHolderUIComponent : GameUIComponentBhv
        {
            public List<SchoolStampUIComponent> schoolStampUIs;

            public Transform tutorialPoint1Day3;
            public override void OnCmpAwake()
            {
                base.OnCmpAwake();
                // Hiding all widgets first means a widget left active in the scene only appears if
                // a stamp is bound to it.
                foreach (var item in schoolStampUIs)
                {
                    item.gameObject.SetActive(false);
                }
                var stamps = DocumentManager.Instance.schoolStamp.stamps;
                // Widget i receives stamp i, so schoolStampUIs needs at least as many entries as
                // there are stamps.
                for (int i = 0; i < DocumentManager.Instance.schoolStamp.stamps.Count; i++)
                {

                    var stamp = stamps[i];
                    this.schoolStampUIs[i].gameObject.SetActive(true);
                    this.schoolStampUIs[i].BindSchool(i, stamp);
                }
            }
        }
        public class SchoolStampUIComponent : GameUIComponentBhv
        {
            public ImageDocumentFieldBhv icon;
            public TextMeshProUGUI schoolName;
            public TextMeshProUGUI index;
            public TextDocumentFieldBhv departmentName;

            public SchoolStampDocument.SchoolStamp stamp;
            public override void OnCmpAwake()
            {
                base.OnCmpAwake();
                
            }

            public void BindSchool(int index, SchoolStampDocument.SchoolStamp stamp)
            {
                this.stamp = stamp;

                // The number label is optional: Unity's bool conversion skips it when unassigned.
                // Index 0 is shown as "1".
                if (this.index)
                {
                    this.index.text = (index + 1).ToString();
                }
                this.schoolName.SetLocalizationLabel(stamp.config.name);
                stamp.schoolImage.BindBhv(this.icon);
                stamp.departmentArea.BindBhv(this.departmentName);
            }
        }
    }
}
