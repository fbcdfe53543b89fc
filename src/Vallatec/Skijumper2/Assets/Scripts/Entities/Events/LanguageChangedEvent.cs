/*
 * A pub-sub event that carries the newly chosen SmartLocalization culture, which is set once in
 * the constructor.
 */
using SmartLocalization;
using Vallatec.Skijumper2.Assets.Scripts.Game.Events;

namespace Vallatec.Skijumper2.Assets.Scripts.Entities.Events
{
    public class LanguageChangedEvent : PubSubEvent
    {
        public LanguageChangedEvent(SmartCultureInfo culture)
        {
            Culture = culture;
        }

        public SmartCultureInfo Culture { get; private set; }
    }
}
