/*
 * Declares status ability entity types, where StatusAbility records the entity that applied it,
 * plus a timer-holding entity that attaches an UpdateComponent when awakened.
 */
using GardeRen.Core;
using GardeRen.Utils;

namespace GardeRen.Ability
{
    public class StatusAbility : AbilityEntity
    {
        public Entity caster;
    }

    public class StatusConfigAbility : AbilityEntity
    {
    }

    public class StatusTimerHandler : Entity
    {
        public GameTimer timer;

        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            this.AddComponent<UpdateComponent>();
        }

        public override void Update()
        {
            base.Update();
        }
    }
}
