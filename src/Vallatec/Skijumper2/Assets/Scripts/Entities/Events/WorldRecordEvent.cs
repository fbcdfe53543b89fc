/*
 * World record event; its double distance is stored narrowed to float.
 */
namespace Vallatec.Skijumper2.Assets.Scripts.Entities.Events
{
    public class WorldRecordEvent : RecordEvent
    {
        public WorldRecordEvent(double distance)
        {
            Distance = (float)distance;
        }
    }
}
