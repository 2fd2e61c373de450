/*
 * Gives a component typed access to its entity, yielding null when the entity is not a TEntity.
 */
namespace GardeRen.Core
{
    public class EntityComponent<TEntity> : Component where TEntity : Entity
    {
        public TEntity OwnerEntity => Entity as TEntity;
    }
}
