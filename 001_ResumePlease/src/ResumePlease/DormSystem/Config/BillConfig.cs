/*
 * Serializable data for one bill, read by the bill entities, the payment UI and the bill save
 * data.
 */
using System;
using ResumePlease.DormSystem.Config.So;
using UnityEngine;
using GardeRen.ConfigSo;
using GardeRen4unity;
using GardeRen4unity.Localization;

namespace ResumePlease.DormSystem.Config
{
    [Serializable]
    public class BillConfig: BaseConfigSo
    {
        public enum BillGenerateType
        {
            FixedDayAppear,
            EventAppear
        }
        
        public enum BillType
        {
            Rent,
            Certificate,
            Electricity
        }
        
        public string id;

        public LocalizationLabel1 titleName;

        public int billValue;

        public BillGenerateType generateType;

        public int startDay;

        public string billEventId;

        /// <summary>
        /// The bill turns overdue at the end of this day, since EndDayUpdate checks currentDay
        /// &gt;= endDay. The payment item also shows this day as the due date.
        /// </summary>
        public int endDay;
        
        /// <summary>
        /// PaymentPanelUI picks the item prefab by this type, falling back to its default prefab.
        /// </summary>
        public BillType type;

        /// <summary>
        /// Applied when rent goes overdue, and when a certificate goes overdue and cannot be
        /// afforded.
        /// </summary>
        public GameEndingEnum endingType;

        public string maillEventId;

        public bool enable = true;
        
        
        public string GetID()
        {
            return id;
        }

        public bool IsEnable()
        {
            return enable;
        }
    }
}
