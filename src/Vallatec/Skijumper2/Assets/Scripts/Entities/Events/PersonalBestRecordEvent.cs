/*
 * A record event for a personal best; it narrows the double distance to float.
 */
namespace Vallatec.Skijumper2.Assets.Scripts.Entities.Events
{
    public class PersonalBestRecordEvent : RecordEvent
    {
        public PersonalBestRecordEvent(double distance)
        {
            Distance = (float)distance;
        }
    }
}
