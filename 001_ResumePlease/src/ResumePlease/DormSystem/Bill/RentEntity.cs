/*
 * Bill that records billValue under the SumRent statistic when paid. Unlike the certificate, it
 * never pays itself: going overdue sets the ending named in its config.
 */
using GardeRen;
using ResumePlease.DormSystem.Config;
using ResumePlease.Statistic;
using GardeRen.Core.Singletons;

namespace ResumePlease.DormSystem.Bill
{
    public class RentEntity: BillEntity
    {
        protected override void DoEndDayUpdate(int currentDay)
        {
        }

        protected override void DoOverdue()
        {
            SingletonEntity<DormContext>.Instance.SetEnding(this.config.endingType);
        }

        protected override void DoPay()
        {
            Log.Debug("租金已支付");
            SingletonEntity<GameStatisticManager>.Instance.SetStatistic(GameStatisticType.SumRent, this.config.billValue);
        }

        protected override void DoUpdateDay(int currentDay)
        {
        }
    }
}
