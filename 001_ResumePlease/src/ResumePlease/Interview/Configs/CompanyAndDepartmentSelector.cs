/*
 * Selects a company and one of its departments by string ID, serializing only the two IDs and
 * resolving them lazily to config objects. The ID setters drop both cached configs, while the
 * config setters store the object and copy its ID. GetCompanyConfig looks the company up by ID in
 * the GameConfigManager config dictionary. On a cache miss, GetDepartmentConfig resolves the
 * company first and then searches that company's departments list, so a department is found only
 * within the selected company.
 */
using System;
using System.Linq;
using UnityEngine;
using GardeRen.Core.Singletons;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class CompanyAndDepartmentSelector
    {
        [SerializeField]
        private string companyId;

        [SerializeField]
        private string departmentId;

        // ----------【运行时缓存】----------

        [NonSerialized]
        private CompanyConfig companyConfig;

        [NonSerialized]
        private CompanyDepartmentConfig departmentConfig;

        // ----------【ID 方式】----------

        public void SetCompanyId(string companyId)
        {
            this.companyId = companyId;
            // Clearing the department cache matters because departments are searched inside the
            // current company; the getters rebuild both caches on the next read.
            departmentConfig = null;
            companyConfig = null;
        }

        public void SetDepartmentId(string departmentId)
        {
            this.departmentId = departmentId;
            departmentConfig = null;
            companyConfig = null;
        }

        public string GetCompanyId()
        {
            return companyId;
        }

        public string GetDepartmentId()
        {
            return departmentId;
        }

        // ----------【Config 方式】----------

        public void SetCompanyConfig(CompanyConfig companyConfig)
        {
            this.companyConfig = companyConfig;
            // A null config sets companyId to null, so GetCompanyConfig then returns null without
            // a lookup; the department cache is left untouched.
            companyId = companyConfig?.GetID();
        }

        public void SetDepartmentConfig(CompanyDepartmentConfig departmentConfig)
        {
            this.departmentConfig = departmentConfig;
            departmentId = departmentConfig != null ? departmentConfig.id : null;
        }

        public CompanyConfig GetCompanyConfig()
        {
            if (string.IsNullOrEmpty(companyId))
            {
                return null;
            }

            // The cache is reused only while its ID still matches companyId, so a stale object
            // left after an ID change is ignored.
            if (companyConfig != null && companyConfig.GetID() == companyId)
            {
                return companyConfig;
            }

            var dict = SingletonEntity<GameConfigManager>.Instance
                .GetConfigDict<CompanyConfig>();

            // TryGetValue writes its result straight into the cache field.
            if (!dict.TryGetValue(companyId, out companyConfig))
            {
                return null;
            }

            return companyConfig;
        }

        public CompanyDepartmentConfig GetDepartmentConfig()
        {
            if (string.IsNullOrEmpty(departmentId))
            {
                return null;
            }

            if (departmentConfig != null && departmentConfig.id == departmentId)
            {
                return departmentConfig;
            }

            var company = GetCompanyConfig();
            if (company == null)
            {
                return null;
            }

            // FirstOrDefault yields null when no department has a matching id, and that null is
            // both cached and returned.
            departmentConfig = company.departments
                .FirstOrDefault(d => d.id == departmentId);

            return departmentConfig;
        }
    }
}
