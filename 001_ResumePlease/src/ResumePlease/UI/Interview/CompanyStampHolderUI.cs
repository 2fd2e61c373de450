/*
 * Fills a fixed set of company stamp widgets from the document manager's company stamps on awake.
 * The holder pairs stamp i with stampList[i] by index. Each widget shows the stamp's localized
 * name and description and binds the stamp's company image onto its image field behaviour.
 */
using UnityEngine;
using System.Collections.Generic;
using ResumePlease.Interview;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Document.Fields.Bhv;
using ResumePlease.Utils;
using TMPro;
using GardeRen.Core.Singletons;

namespace ResumePlease.UI.Interview
{
    namespace Stamps
    {
        public class CompanyStampHolderUIComponent : GameUIComponentBhv
        {
            public List<CompanyStampUIComponent> stampList = new List<CompanyStampUIComponent>();

            public override void OnCmpAwake()
            {
                base.OnCmpAwake();
                var stamps = DocumentManager.Instance.companyStamp.stamps;
                // The loop count comes from the stamps, not from stampList, so stampList needs at
                // least as many widgets as there are stamps.
                for (int i = 0; i < DocumentManager.Instance.companyStamp.stamps.Count; i++)
                {

                    var stamp = stamps[i];
                    this.stampList[i].BindCompany(stamp);
                }
            }
        }
        public class CompanyStampUIComponent : GameUIComponentBhv
        {
            public ImageDocumentFieldBhv icon;
            public TextMeshProUGUI nameText;
            public TextMeshProUGUI descriptionText;
            private CompanyStampDocument.CompanyStamp _stamp;

            /// <summary>
            /// Calling this again replaces both labels and rebinds the icon to the new stamp.
            /// </summary>
            public void BindCompany(CompanyStampDocument.CompanyStamp stamp)
            {
                this._stamp = stamp;
                this.nameText.SetLocalizationLabel(stamp.config.name);
                this.descriptionText.SetLocalizationLabel(stamp.config.description);
                stamp.companyImg.BindBhv(this.icon);
            }
        }
    }
}
