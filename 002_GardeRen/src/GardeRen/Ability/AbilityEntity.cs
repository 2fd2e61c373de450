/*
 * An Entity subclass for abilities that adds no members of its own.
 */
using GardeRen.Core;

namespace GardeRen.Ability
{
    public class AbilityEntity : Entity
    {
    }
}
