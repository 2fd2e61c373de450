/*
 * Singleton entity type with no members of its own; everything comes from
 * SingletonEntity<UIManager>.
 */
using GardeRen.Core;
using GardeRen.Core.Singletons;
using Entity = GardeRen.Core.Entity;

namespace GardeRen.UI
{
    public class UIManager : SingletonEntity<UIManager>
    {
    }
}
