/*
 * Init builds one stamp per configured company, walking the companies in ascending index order.
 * Each stamp pairs the company config with a company head-image field whose right value is the
 * company icon. Init never clears stamps, so every further call appends another full set.
 */
using System.Collections.Generic;
using System.Linq;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document.Fields;
using GardeRen.Core.Singletons;

namespace ResumePlease.Interview.Document
{
    public class CompanyStampDocument
    {
        public List<CompanyStamp> stamps = new List<CompanyStamp>();

        public void Init()
        {
            foreach (var company in SingletonEntity<GameConfigManager>.Instance.companyList.OrderBy(company =>
                         company.index))
            {
                var stamp = new CompanyStamp();
                stamp.config = company;
                stamp.companyImg = new CompanyHeadImgDocumentField();
                stamp.companyImg.SetRightValue(company.icon);

                stamps.Add(stamp);
            }
        }

        public class CompanyStamp
        {
            public CompanyConfig config;
            public CompanyHeadImgDocumentField companyImg;
        }
    }
}
