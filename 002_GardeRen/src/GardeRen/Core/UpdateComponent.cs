/*
 * Forwards per-frame Update and LateUpdate calls from this component to the methods of the entity
 * it belongs to.
 */
namespace GardeRen.Core
{
    /// <summary>
    /// 专门负责管理需要Update逻辑的Component
    /// </summary>
    [EnableUpdate]
    public class UpdateComponent : Component
    {
        public override void Update()
        {
            this.Entity.Update();
        }

        public override void LateUpdate()
        {
            this.Entity.LateUpdate();
        }
    }

}
