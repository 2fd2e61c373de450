using GardeRen.Core;

namespace GardeRen.Core
{
    public delegate void EntityEvent(Entity entity);
}
