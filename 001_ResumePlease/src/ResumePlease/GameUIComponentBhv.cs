/*
 * Re-exposes the owning panel typed as GameUIPanelBhv, which is null for any other panel type.
 */
using GardeRen4unity.UI;

namespace ResumePlease
{
    public class GameUIComponentBhv : BaseUIComponentBhv<UIPanelEnum>
    {
        public new GameUIPanelBhv Panel => base.Panel as GameUIPanelBhv;
    }
}
