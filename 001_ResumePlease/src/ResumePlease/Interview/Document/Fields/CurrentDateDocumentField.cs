/*
 * Shows the interview's current day rather than the field's own value. Binding writes the date
 * string for InterviewManager.currentDay and subscribes to data-format change events, so the text
 * is rebuilt in the new format. No fault type is supported.
 */
using System;
using ResumePlease.Interview.Document.Fields.Bhv;
using ResumePlease.Interview.Helpers;

namespace ResumePlease.Interview.Document.Fields
{
    /// <summary>
    /// 当前时间
    /// </summary>
    public class CurrentDateDocumentField : DateDocumentField
    {
        protected override void DoBindBhv(TextDocumentFieldBhv bhv)
        {
            bhv.text.text = DateTimeHelper.GetDateString(GardeRen.Core.Singletons.SingletonEntity<InterviewManager>.Instance.currentDay);
            
            
            // _flag keeps a rebind from adding a second subscription for the same field.
            if (!_flag)
            {
                GardeRen.Core.Singletons.SingletonEntity<GameManager>.Instance.Subscribe<Event_DataFormatChanged>(
                    OnDataFormatChanged
                );
                _flag = true;
            }
            
        }
        private bool _flag = false;
        
        void OnDataFormatChanged(Event_DataFormatChanged obj)
        {
            // When the bound behaviour is null or tests false, the handler unsubscribes itself
            // instead of writing the text.
            if (this == null || Bhv == null || !Bhv)
            {
                GardeRen.Core.Singletons.SingletonEntity<GameManager>.Instance.UnSubscribe<Event_DataFormatChanged>(OnDataFormatChanged);
                return;
            }
            bhv.text.text = DateTimeHelper.GetDateString(GardeRen.Core.Singletons.SingletonEntity<InterviewManager>.Instance.currentDay);
        }
        protected override void DoFault(Configs.FaultDocumentFieldConfig faultConfig)
        {
            throw new Exception(
                $"{GetFieldEnum()}字段,{GetType()}类型,无法处理{faultConfig.faultEnum}类型的错误类型"
            );
        }
    }
}
