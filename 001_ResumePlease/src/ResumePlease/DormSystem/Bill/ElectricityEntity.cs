/*
 * Bill that asks DormContext to refresh electricity both when it is paid and when it goes overdue.
 * Its day-update hooks do nothing.
 */
using GardeRen;
using GardeRen.Core.Singletons;

namespace ResumePlease.DormSystem.Bill
{
    public class ElectricityEntity: BillEntity
    {
        protected override void DoEndDayUpdate(int currentDay)
        {
        }

        protected override void DoUpdateDay(int currentDay)
        {
        }

        protected override void DoPay()
        {
            SingletonEntity<DormContext>.Instance.RefreshElectricity();
        }

        protected override void DoOverdue()
        {
            SingletonEntity<DormContext>.Instance.RefreshElectricity();
        }
    }
}
