/*
 * Holds a per-type map of id-keyed types, nested the same way as the attribute registry's cache.
 */
using System;
using System.Collections.Generic;

namespace GardeRen.Core.Configure
{
    public class ConfigureRegister
    {
        Dictionary<Type, Dictionary<string, Type>> registers = new();


        public void Register()
        {

        }
    }
}
