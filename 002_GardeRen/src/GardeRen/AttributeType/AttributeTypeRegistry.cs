/*
 * Keeps a static map from each attribute type to the concrete types marked with it, keyed by the
 * id each attribute returns. RegistryTypes must run for an attribute type before the lookups find
 * anything. GetTypes and GetType return null for an unregistered attribute type or id. The
 * instancing helpers resolve an id to a type and hand it to Activator or to Entity's creation
 * methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GardeRen.Core;

namespace GardeRen.AttributeType
{
    internal static class AttributeTypeRegistry
    {
        /// <summary>
        /// Outer key is the marker attribute type and inner key is the attribute's id; the cache is
        /// shared by every method here for the life of the process.
        /// </summary>
        private static Dictionary<Type, Dictionary<string, Type>> cache = new();
        public static Dictionary<string, Type> RegistryTypes<T>(IEnumerable<Type> types) where T : BaseAttribute
        {
            Type registerType = typeof(T);
            // The inner dictionary is created once per attribute type, so later calls add into the
            // same dictionary.
            if (!cache.ContainsKey(registerType))
            {
                cache.Add(registerType, new Dictionary<string, Type>());
            }
            var result = types.Where(x => !x.IsAbstract)
                              .Where(x => x.IsAssignableFrom(x))
                              .Where(x => x.GetCustomAttribute<T>() != null)
                              .ToList();
            var typeDict = cache[registerType];
            result.ForEach(item =>
            {
                // Dictionary.Add throws ArgumentException on a repeated id, including an id
                // already added by an earlier call.
                typeDict.Add((item.GetCustomAttribute<T>()).Id(), item);
            });
            // Returns the cached dictionary itself, so a caller's changes to it alter the
            // registry.
            return typeDict;
        }

        public static Dictionary<string, Type> GetTypes<T>() where T : BaseAttribute
        {
            if (cache.TryGetValue(typeof(T), out var types))
            {
                return types;
            }
            return null;
        }

        public static Type GetType<T>(string id)
        {
            if (cache.TryGetValue(typeof(T), out var types) && types.TryGetValue(id, out var type))
            {
                return type;
            }
            return null;
        }
        public static ClassType InstanceType<AttributeType, ClassType>(string id) where ClassType : class
        {
            return Activator.CreateInstance(GetType<AttributeType>(id)) as ClassType;
        }

        public static Entity InstanceEntity<AttributeType>(string id, Entity parent, object[] objs)
        {
            return Entity.CreateWithParent(GetType<AttributeType>(id), parent, objs);
        }

        public static Entity InstanceEntity<AttributeType>(string id, object[] objs)
        {
            return Entity.Create(GetType<AttributeType>(id), objs);
        }
    }

}
