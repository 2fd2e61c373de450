/*
 * Rebuilds the requirement list on awake. It destroys the existing children, then creates one
 * RequirementUIComponent row for each level requirement, followed by one row for each QA
 * requirement not marked OnlyInspect. Every row comes from requirementPrefab, which must carry
 * RequirementUIComponent for the Set calls to work.
 */
using ResumePlease.Interview;
using ResumePlease.Interview.Level;
using ResumePlease.Interview.Level.QA;
using ResumePlease.Interview.Level.Requirements;
using UnityEngine;
using UnityEngine.UI;

namespace ResumePlease.UI.Interview.Components
{
    public class RequirementsContentUIComponent : GameUIComponentBhv
    {
        public GameObject requirementPrefab;
        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            foreach (var child in transform)
            {
                // Unity delays Destroy until the end of the frame, so enumerating the transform
                // while destroying children still visits each original child.
                Destroy(((Transform)child).gameObject);
            }


            var levelManager = LevelManager.Instance;
            foreach (var requirement in levelManager.requirements)
            {
                var item = CreateComponent(requirementPrefab, transform);
                (item as RequirementUIComponent).Set(requirement);
            }

            foreach (var qARequirement in levelManager.qARequirementHandler.requirements)
            {
                // Requirements marked OnlyInspect get no row.
                if (qARequirement.OnlyInspect)
                {
                    continue;
                }
                var item = CreateComponent(requirementPrefab, transform);
                (item as RequirementUIComponent).Set(qARequirement);
            }
        }
    }
}
