/*
 * Builds the school stamps available on the current level day. Init walks the configured schools
 * in index order and creates an icon field and a department field for each school that is enabled.
 */
using System.Linq;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.Level;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using ResumePlease;

namespace ResumePlease.Interview.Document
{
    /// <summary>
    /// 学校印章文件
    /// </summary>
    public class SchoolStampDocument
    {
        /// <summary>
        /// 全部章
        /// </summary>
        public System.Collections.Generic.List<SchoolStamp> stamps = new System.Collections.Generic.List<SchoolStamp>();
    
    
        public void Init()
        {
            // A school with enableByDay false always passes. Otherwise it needs enableDay at or
            // below the level's day; for example, enableDay 3 is kept from day 3 onward.
            foreach (var school in from school in SingletonEntity<GameConfigManager>.Instance.schoolList.OrderBy(
                         school => school.index
                     ) let enableFlag = !school.enableByDay
                     let dayFlag = school.enableDay <= LevelManager.Instance.LevelConfig.day
                     where enableFlag || dayFlag select school)
            {
                var stamp = new SchoolStamp();
                stamp.config = school;
                // These fields are built with new rather than CreateField, so they have no
                // Document or field enum.
                stamp.schoolImage = new SchoolHeadImgDocumentField();
                stamp.schoolImage.SetRightValue(school.icon);
                stamp.departmentArea = new SchoolStampDepartmentsDocumentField();
                stamp.departmentArea.HandelSchool(school);
                //拼接字符串
                var departmentStr = new System.Text.StringBuilder();
                foreach (var department in school.departmentConfigs)
                {
                    departmentStr.Append(department.name.Value);
                    departmentStr.Append("\n");
                }

                stamp.departmentArea.SetRightValue(departmentStr.ToString());
                // Init only appends, so calling it again adds another full set of stamps.
                stamps.Add(stamp);
            }



        }

        public class SchoolStamp
        {
            public SchoolConfig config;
            public SchoolHeadImgDocumentField schoolImage;
            public SchoolStampDepartmentsDocumentField departmentArea;
        }
    }
}
