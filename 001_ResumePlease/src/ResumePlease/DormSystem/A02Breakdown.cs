/*
 * Shows the assigned target object at scene start only when a DormContext instance exists and its
 * config ID equals "D17Dorm", and hides it otherwise.
 */
using UnityEngine;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using GardeRen.Localization;

namespace ResumePlease.DormSystem
{
    public class A02Breakdown : MonoBehaviour
    {
        [SerializeField] private GameObject targetObject;

        private void Start()
        {
            // With no target assigned there is nothing to toggle.
            if (targetObject == null) return;

            var isA02Breakdown =
                SingletonEntity<DormContext>.HasInstance() &&
                SingletonEntity<DormContext>.Instance.Config != null &&
                SingletonEntity<DormContext>.Instance.Config.GetID() == "D17Dorm";

            targetObject.SetActive(isA02Breakdown);
        }
    }
}
