/*
 * Bill that acts only when paid or overdue. Paying records billValue under the SumVisa statistic.
 * Going overdue makes it pay itself and unlock its configured mail event if DormContext can still
 * afford it; otherwise it sets the configured ending.
 */
using GardeRen;
using ResumePlease.DormSystem.Config;
using ResumePlease.Statistic;
using GardeRen.Core.Singletons;

namespace ResumePlease.DormSystem.Bill
{
    public class CertificateEntity: BillEntity
    {
        protected override void DoEndDayUpdate(int currentDay)
        {
        }

        protected override void DoOverdue()
        {
            if (SingletonEntity<DormContext>.Instance.CanCostMoney(this.config.billValue))
            {
                // Pay sets pay and runs DoPay here, so an auto-paid certificate ends with both pay
                // and overdue true.
                this.Pay();
                // 在有钱支付的情况下，解锁邮件
                SingletonEntity<GameSaveManager>.Instance.GameData.mailActiveEventIds.Add(this.config.maillEventId);
            }
            else
            {
                SingletonEntity<DormContext>.Instance.SetEnding(this.config.endingType);
            }
        }

        protected override void DoPay()
        {
            Log.Debug("暂住证费已支付");
            SingletonEntity<GameStatisticManager>.Instance.SetStatistic(GameStatisticType.SumVisa, this.config.billValue);
        }

        protected override void DoUpdateDay(int currentDay)
        {
        }
    }
}
