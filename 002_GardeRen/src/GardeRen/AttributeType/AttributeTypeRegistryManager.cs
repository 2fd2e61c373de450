/*
 * Exposes the static AttributeTypeRegistry through a singleton entity, so code holding that
 * instance can look up, register and instantiate types by attribute and string id. Every method
 * passes its arguments on unchanged and returns the registry's result, keeping no state of its
 * own.
 */
using System;
using System.Collections.Generic;
using GardeRen.Core.Singletons;
namespace GardeRen.AttributeType
{
    public class AttributeTypeRegistryManager<T> : SingletonEntity<T> where T: Core.Entity
    {
        public Type GetType<T2>(string id)
        {
            return AttributeTypeRegistry.GetType<T2>(id);
        }

        public Dictionary<string, Type> GetTypes<T2>() where T2 : BaseAttribute
        {
            return AttributeTypeRegistry.GetTypes<T2>();
        }
        
        public Dictionary<string, Type> RegistryTypes<T2>(IEnumerable<Type> types) where T2 : BaseAttribute
        {
            return AttributeTypeRegistry.RegistryTypes<T2>(types);
        }
        
        public ClassType InstanceType<AttributeType, ClassType>(string id) where ClassType : class
        {
            return AttributeTypeRegistry.InstanceType<AttributeType, ClassType>(id);
        }

        public Core.Entity InstanceEntity<AttributeType>(string id, Core.Entity parent, params object[] objs)
        {
            return AttributeTypeRegistry.InstanceEntity<AttributeType>(id, parent, objs);
        }

        /// <summary>
        /// A call such as InstanceEntity&lt;X&gt;(id, someEntity) binds to the overload above,
        /// which treats the entity as the parent, not as a constructor argument.
        /// </summary>
        public Core.Entity InstanceEntity<AttributeType>(string id, params object[] objs)
        {
            return AttributeTypeRegistry.InstanceEntity<AttributeType>(id, objs);
        }   
    }
}
