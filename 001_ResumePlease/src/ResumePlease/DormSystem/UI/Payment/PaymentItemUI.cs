/*
 * One bill row in the payment panel, paid by holding the button down. Handle fills the labels from
 * a BillEntity and shows the paid state at once for a bill already paid. Pointer down on an
 * affordable bill starts HoldToPay, which fills a radial bar over requiredHoldTime seconds.
 * Releasing early animates the bar back to zero and re-arms the row, while holding to the end
 * plays the pin animation and calls BillEntity.Pay. Pressing when the bill cannot be paid plays a
 * fail sound, shakes the button and shows the insufficient-balance object. The canPay, isHolding
 * and paymentCompleted flags, together with holdCoroutine, coordinate these coroutines.
 */
using System.Collections;
using DG.Tweening;
using ResumePlease.DormSystem.Bill;
using ResumePlease.DormSystem.Config;
using ResumePlease.Interview.Helpers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GardeRen4unity;

namespace ResumePlease.DormSystem.UI.Payment
{
    public class PaymentItemUI : GameUIComponentBhv
    {
        [SerializeField]
        private PayButtonHandler payButtonHandler;

        [SerializeField]
        private TextMeshProUGUI itemNameText;

        [SerializeField]
        private TextMeshProUGUI billText;

        [SerializeField]
        private TextMeshProUGUI dateText;

        [SerializeField]
        private Button paidButton;

        [SerializeField]
        private Image radialProgressBar;

        [SerializeField]
        private GameObject pinObject;

        [SerializeField]
        private GameObject paidObject;

        [SerializeField]
        private GameObject insufficientBalanceObject;

        private Image buttonImage;

        private Sprite originalSprite;

        [SerializeField]
        private Sprite pressedSprite;

        private Color originalBillTextColor;
        public BillEntity entity;
        /// <summary>
        /// OnPointerUp clears this flag, and HoldToPay polls it each frame to detect an early
        /// release.
        /// </summary>
        private bool isHolding;
        /// <summary>
        /// Set only after a successful hold; from then on, neither OnPointerUp nor the reset
        /// animation re-arms the row.
        /// </summary>
        private bool paymentCompleted;
        private float holdTime;
        /// <summary>
        /// Non-null while a hold or its reset is pending. Only AnimateProgressReset sets it back to
        /// null, so a new hold cannot start until the bar has returned to zero.
        /// </summary>
        private Coroutine holdCoroutine;
        /// <summary>
        /// Gate for pointer input: false while a reset animation runs and after payment, so presses
        /// in those windows are ignored.
        /// </summary>
        private bool canPay = true;

        /// <summary>
        /// Seconds the pointer must stay down; for example, the bar is half full after 0.4 s.
        /// </summary>
        private float requiredHoldTime = 0.8f;

        protected override void Awake()
        {
            base.Awake();
            this.radialProgressBar.fillAmount = 0f;
            this.buttonImage = this.paidButton.GetComponent<Image>();
            if (this.buttonImage != null)
            {
                this.originalSprite = this.buttonImage.sprite;
            }

            if (this.billText != null)
            {
                this.originalBillTextColor = this.billText.color;
            }
        }

        public void Handle(BillEntity entity)
        {
            this.entity = entity;
            if (this.itemNameText != null)
            {
                this.itemNameText.text = entity.config.titleName.Value;
            }

            if (this.billText != null)
            {
                this.billText.text = entity.config.billValue.ToString() + "P";
            }

            if (this.dateText != null)
            {
                this.dateText.text = DateTimeHelper.GetDateString(entity.config.endDay);
            }

            // An already-paid bill gets the final look directly, without the pin animation used by
            // AfterPaidItemUIChange.
            if (entity.pay)
            {
                this.ChangeBillTextColor(Color.white);
                this.payButtonHandler.OnButtonClick();
                this.pinObject.SetActive(false);
                this.paidObject.SetActive(true);
            }
        }
        
        public void OnPointerDown()
        {
            if (this.canPay && this.entity.CanPay())
            {
                this.ChangeButtonSprite(this.pressedSprite);
                this.ChangeBillTextColor(Color.white);
                this.StartHolding();
            }
            else if(this.canPay)
            {
                SingletonGlobalBehaviour<GameAudioManager>.Instance.PlaySoundEffect(AudioTagEnum.Dorm_BillPayFail);
                // The button stays non-interactable until ShakeButton finishes and restores it.
                this.paidButton.interactable = false;
                StartCoroutine(this.ShakeButton(this.paidButton.transform));
                this.insufficientBalanceObject.SetActive(true);
            }
        }

        public void OnPointerUp()
        {
            // A release after a completed payment is ignored. Otherwise input is blocked until
            // AnimateProgressReset sets canPay back to true.
            if (!this.paymentCompleted)
            {
                this.canPay = false;
                StartCoroutine(AnimateProgressReset());
                this.isHolding = false;
            }
        }

        private void StartHolding()
        {
            // A second pointer down while a hold or reset is pending does not start another
            // coroutine.
            if (this.holdCoroutine == null)
            {
                this.isHolding = true;
                this.holdCoroutine = StartCoroutine(this.HoldToPay());
            }
        }
    
        private IEnumerator HoldToPay()
        {
            this.holdTime = 0f;
            while (this.holdTime < this.requiredHoldTime)
            {
                // The long-press sound is requested on every frame of the hold, not once.
                SingletonGlobalBehaviour<GameAudioManager>.Instance.PlaySoundEffect(AudioTagEnum.Dorm_BillPayLongPress);
                if (!this.isHolding)
                {
                    StartCoroutine(AnimateProgressReset());
                    yield break;
                }
                this.holdTime += Time.deltaTime;
                // The fill is the fraction of the hold done; for example, holdTime 0.2 gives 0.2 /
                // 0.8 = 0.25.
                this.radialProgressBar.fillAmount = this.holdTime / this.requiredHoldTime;
                yield return null;
            }

            // The loop exits on time alone, without checking isHolding again after the last frame.
            // A release on that frame is only seen here; without this check, it would still pay.
            if (this.isHolding)
            {
                this.CompletePayment();
            }
        }
    
        private void CompletePayment()
        {
            // The row switches to the paid look before Pay spends the money, and paymentCompleted
            // is set last. Affordability was checked only at pointer down.
            SingletonGlobalBehaviour<GameAudioManager>.Instance.PlaySoundEffect(AudioTagEnum.Dorm_BillPaySuccess);
            AfterPaidItemUIChange();
            entity.Pay();
            this.paymentCompleted = true;
        }
    
        private IEnumerator AnimateProgressReset()
        {
            // The reset runs over 0.2 s from the current fill; from 0.5, the fill is about 0.25
            // halfway through. It ends at exactly 0 because the loop stops before t reaches 1.
            float duration = 0.2f;
            float startFill = this.radialProgressBar.fillAmount;
            float time = 0f;
            while (time < duration)
            {
                this.radialProgressBar.fillAmount = Mathf.Lerp(startFill, 0f, time / duration);
                time += Time.deltaTime;
                yield return null;
            }
            this.radialProgressBar.fillAmount = 0f;
            // Clearing the handle lets StartHolding run again on the next press.
            this.holdCoroutine = null;
            // After payment, the pressed look and the canPay lock are left in place.
            if(!paymentCompleted)
            {
                this.ChangeBillTextColor(this.originalBillTextColor);
                this.ChangeButtonSprite(this.originalSprite);
                this.canPay = true;
            }
        }

        private IEnumerator ShakeButton(Transform buttonTransform)
        {
            Vector3 originalPos = buttonTransform.localPosition;
            float duration = 0.3f;
            float strength = 10f;
            int vibrato = 5;

            // The shake makes five jumps of 0.3 / 5 = 0.06 s each, every one a random horizontal
            // offset within ±10 units of the starting position, so it lasts about 0.3 s.
            for (int i = 0; i < vibrato; i++)
            {
                buttonTransform.localPosition = originalPos + new Vector3(Random.Range(-strength, strength), 0, 0);
                yield return new WaitForSeconds(duration / vibrato);
            }

            buttonTransform.localPosition = originalPos;
            this.paidButton.interactable = true;
        }

        private void ChangeButtonSprite(Sprite newSprite)
        {
            if (this.buttonImage != null && newSprite != null)
            {
                this.buttonImage.sprite = newSprite;
            }
        }

        private void ChangeBillTextColor(Color newColor)
        {
            if (this.billText != null)
            {
                this.billText.color = newColor;
            }
        }

        /// <summary>
        /// Besides being public, this is called from CompletePayment. It locks input before the pin
        /// animation starts.
        /// </summary>
        public void AfterPaidItemUIChange()
        {
            this.canPay = false;
            if (this.payButtonHandler != null)
            {
                this.payButtonHandler.OnButtonClick();
                this.billText.color = Color.white;
            }
            StartCoroutine(this.AnimatePaymentEffects());
        }

        private IEnumerator AnimatePaymentEffects()
        {
            Vector3 originalPosition = this.pinObject.transform.localPosition;
            // The pin slides 40 units right and up while its alpha falls from 1 toward 0 over 0.5
            // s. At 0.25 s, for example, it is offset by 20, 20 with alpha 0.5.
            Vector3 targetPosition = originalPosition + new Vector3(40f, 40f, 0f);
            Image pinImage = pinObject.GetComponent<Image>();
            float moveDuration = 0.5f;
            float elapsedTime = 0f;
            while (elapsedTime < moveDuration)
            {
                float t = elapsedTime / moveDuration;
                this.pinObject.transform.localPosition = Vector3.Lerp(originalPosition, targetPosition, t);
                pinImage.color = new Color(pinImage.color.r, pinImage.color.g, pinImage.color.b, 1f - t);
                elapsedTime += Time.deltaTime;
                yield return null;
            }
            
            // The pin is hidden at the end, so its alpha, which stops just short of 0 on the last
            // frame, never shows.
            pinObject.SetActive(false);
            paidObject.SetActive(true);
        }
    }
}
