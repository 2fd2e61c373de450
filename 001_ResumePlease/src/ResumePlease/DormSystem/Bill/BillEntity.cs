/*
 * Base for a bill with a due day. It holds the BillConfig passed at Awake plus the pay and overdue
 * flags that GetSaveData copies. Pay spends billValue through DormContext, UpdateDay and
 * EndDayUpdate are driven per day, and an unpaid bill reaching its end day turns overdue once.
 * Subclasses react through the four Do hooks, none of which runs for a bill that was already paid
 * before the call.
 */
using ResumePlease.DormSystem.Config;
using ResumePlease.DormSystem.Config.So;
using ResumePlease.Statistic;
using GardeRen;
using GardeRen.Core;
using GardeRen.Core.Singletons;

namespace ResumePlease.DormSystem.Bill
{
    public abstract class BillEntity : Entity
    {
        public BillConfig config;

        public bool pay;
        
        public bool overdue;
        
        #region 抽象方法

        protected abstract void DoUpdateDay(int currentDay);

        protected abstract void DoEndDayUpdate(int currentDay);
        
        protected abstract void DoPay();
        
        protected abstract void DoOverdue();

        #endregion

        public bool ShowInUI
        {
            get
            {
                // The bill stays visible while unpaid, including after it goes overdue. Once paid,
                // it stays listed only while endDay is still ahead. For example, a paid bill with
                // endDay 5 shows through day 4 and disappears on day 5.
                return !this.pay || this.config.endDay > SingletonEntity<DormContext>.Instance.currentDay;
            }
        }
        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            // The first init argument must be the BillConfig; the as cast leaves config null for
            // anything else.
            BillConfig configSo = initData[0] as BillConfig;
            this.config = configSo;
        }

        public bool CanPay()
        {
            return SingletonEntity<DormContext>.Instance.CanCostMoney(this.config.billValue) && !this.pay;
        }

        public void Pay()
        {
            // Pay does not check the balance itself, so callers check CanPay or CanCostMoney
            // first. Setting pay before DoPay makes a repeated call a no-op.
            if (this.pay)
            {
                return;
            }
            
            SingletonEntity<DormContext>.Instance.CostMoney(this.config.billValue);
            this.pay = true;
            this.DoPay();
        }
        
        public void UpdateDay(int currentDay)
        {
            if (this.pay)
            {
                return;
            }

            this.DoUpdateDay(currentDay);
        }
        
        public void EndDayUpdate(int currentDay)
        {
            if (this.pay)
            {
                return;
            }
            
            // The check is inclusive: with endDay 5, the end-of-day update on day 5 marks the bill
            // overdue, and DoEndDayUpdate still runs afterwards in the same call.
            if (currentDay >= this.config.endDay)
            {
                this.Overdue();
            }

            this.DoEndDayUpdate(currentDay);
        }


        public void Overdue()
        {
            if (this.pay)
            {
                return;
            }

            // This guard makes DoOverdue fire at most once, even though EndDayUpdate calls Overdue
            // on every later day while the bill is unpaid.
            if (this.overdue)
            {
                return;
            }
            
            this.overdue = true;
            this.DoOverdue();
        }

        public DormBillSaveData GetSaveData()
        {
            // The snapshot saves only the config id and the two flags.
            return new ()
            {
                id = this.config.id,
                pay = this.pay,
                overdue = this.overdue
            };
        }
    }
}
