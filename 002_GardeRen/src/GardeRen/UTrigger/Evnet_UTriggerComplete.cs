/*
 * Event payload carrying the trigger entity that UTriggerManager publishes when that trigger
 * completes.
 */
namespace GardeRen.UTrigger
{
    public class Evnet_UTriggerComplete
    {
        private UTriggerEntity utriggerEntity;

        public Evnet_UTriggerComplete(UTriggerEntity utriggerEntity)
        {
            this.utriggerEntity = utriggerEntity;
        }
    }
}
