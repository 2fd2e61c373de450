/*
 * Scratch-off lottery card. The prize is drawn once in Awake from the weighted list and written
 * into the money text before anything is erased. When the erasable image reports that it has been
 * erased, the prize money is added to DormContext and the card destroys itself after a short
 * delay.
 */
using DG.Tweening;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;
using GardeRen.Core.Singletons;
using GardeRen.Utils.Extensions;
using GardeRen4unity.Localization;

namespace ResumePlease.DormSystem.Commodity
{
    public class LotteryUI : MonoBehaviour
    {
        [SerializeField]
        private ErasableHoverImage _erasableHoverImage;
        
        [SerializeField]
        private TextMeshProUGUI _moneyText;

        [System.Serializable]
        private class LotteryItem
        {
            public int weight; // 概率权重
            public int money;  // 可获得的金额
        }

        [SerializeField]
        private System.Collections.Generic.List<LotteryItem> _lotteryItems;
        
        [SerializeField]
        private float _rewardDelay = 0.5f;  // 奖励延迟领取时间(策划想要延迟领取的感觉，增加一些互动体验)
        
        [SerializeField]
        private LocalizationLabel1 _thankYouLabel; // 谢谢参与的标签(策划想要这样的功能，默认情况下本地化让其读空原有的文本)

        private LotteryItem _randomLotteryItem;  // 当前随机到的物品
        
        private void Awake()
        {
            _erasableHoverImage.onErased += OnErased;
            // The draw happens once per card instance, so the amount revealed under the scratch
            // layer is the amount paid out in OnErased.
            _randomLotteryItem = _lotteryItems.GetRandomItemByWeight(item => item.weight);
            Debug.Log($"抽中了奖品，权重：{_randomLotteryItem.weight}，金额：{_randomLotteryItem.money}");
            
            // A zero-money entry is the no-prize case: the text takes the thank-you label instead.
            // The early return keeps that label from being overwritten with "0P".
            if (_randomLotteryItem.money == 0)
            {
                _moneyText.SetLocalizationLabel(_thankYouLabel);
                return;
            }
            _moneyText.text = $"{_randomLotteryItem.money}P";
        }

        private void OnErased()
        {
            SingletonEntity<DormContext>.Instance.AddMoney(_randomLotteryItem.money);

            // Destruction waits _rewardDelay seconds (0.5 by default) through a DOTween sequence,
            // so the revealed result stays on screen briefly.
            DOTween.Sequence().AppendInterval(_rewardDelay)
                .AppendCallback(() => { Destroy(gameObject); });
        }
    }
}
