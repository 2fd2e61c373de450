/*
 * Abstract attribute base whose subclasses must supply a string identifier.
 */
using System;
namespace GardeRen.AttributeType
{
    public abstract class BaseAttribute: Attribute
    {
        public abstract string Id();
    }
}
