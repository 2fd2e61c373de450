// Stand-in for the Unity.VisualScripting extension methods the project calls: AddComponent and
// GetOrAddComponent on any GameObject or component.
using UnityEngine;

namespace Unity.VisualScripting
{
    public static class ComponentHolderProtocol
    {
        public static T AddComponent<T>(this Object uo) where T : Component => GameObjectOf(uo).AddComponent<T>();

        public static T GetOrAddComponent<T>(this Object uo) where T : Component
        {
            var go = GameObjectOf(uo);
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        private static GameObject GameObjectOf(Object uo) => uo as GameObject ?? ((Component)uo).gameObject;
    }
}
