using System;
using Vallatec.Skijumper2.Assets.Scripts.Entities.Events;
using UnityEngine;
using EventManager = Vallatec.Skijumper2.Assets.Scripts.Game.Events.EventManager;
using EventHandler = Vallatec.Skijumper2.Assets.Scripts.Game.Events.EventHandler;
using ImageColorChanger = Vallatec.Skijumper2.Assets.Scripts.UI.ImageColorChanger;
using UnityEngine.UI;

namespace Vallatec.Skijumper2.Assets.Scripts.Game
{
    /// <summary>
    /// Event Handler for the two green and red lights during the skijump before the competition start.
    /// The second light which shows the lights to indicate the start of the competition.
    /// </summary>
    public class TrafficLightManager : EventHandler
    {
        
        /// <summary>
        /// Green light image 
        /// </summary>
        public Image GreenLight;
        
        /// <summary>
        /// Red light image
        /// </summary>
        public Image RedLight;

        /// <summary>
        /// Text Object for the count down
        /// </summary>
        public Text CounterText;

        /// <summary>
        /// Green turn light time in seconds.
        /// </summary>
        public float GreenLightTime = 10;

        /// <summary>
        /// In this time before the green light ends in seconds the green light will blink.
        /// </summary>
        public float GreenLightBlinkingTime = 5;

        /// <summary>
        /// Indicate if the RedLight should be shown on the screen.
        /// </summary>
        private bool showRedLight;
        
        /// <summary>
        /// Indicate if the GreenLight should be shown on the screen.
        /// </summary>
        private bool showGreenLight;

        /// <summary>
        /// Component for changing the red color of the RedLight image.
        /// </summary>
        private ImageColorChanger redColorChanger;
        
        /// <summary>
        /// Component for changing the color of the green color of the lights.
        /// </summary>
        private ImageColorChanger greenColorChanger;

        /// <summary>
        /// Timer for the greenlight length of time.
        /// </summary>
        private float greenLightTimer;

        /// <summary>
        /// Define the blinking speed of the green light in seconds.
        /// </summary>
        public float GreenLightBlinkTime = 0.5f;

        /// <summary>
        /// Internel timer for switching the color of the green light during the blinking.
        /// </summary>
        private float blinkTimer;
        
        /// <summary>
        /// Indecate if the loading is finished.
        /// </summary>
        private bool started;

        public void Awake()
        {
            showRedLight = false;
            // Both light images must carry an ImageColorChanger. Otherwise every later ChangeColor
            // call fails.
            redColorChanger = RedLight.GetComponent<ImageColorChanger>();
            greenColorChanger = GreenLight.GetComponent<ImageColorChanger>();
            blinkTimer = GreenLightBlinkTime;
            CounterText.text = GreenLightTime.ToString("0.00");
        }

        public void Update()
        {
            if (started)
            {
                // The first started frame toggles green on. This assumes the image begins in the
                // off colour of its ImageColorChanger.
                if (!showGreenLight)
                {
                    greenColorChanger.ChangeColor();
                    showGreenLight = true;
                    Debug.Log("TrafficLightManager show green");
                }

                greenLightTimer += Time.deltaTime;

                // The displayed countdown is clamped to 0.00 rather than going negative once the
                // timer passes GreenLightTime.
                if (greenLightTimer <= GreenLightTime)
                {
                    CounterText.text = (GreenLightTime - greenLightTimer).ToString("0.00");
                }
                else
                {
                    CounterText.text = "0.00";
                }

                // Blinking covers the last GreenLightBlinkingTime seconds. With the defaults 10
                // and 5 it runs from 5.00 s to 10.00 s elapsed. Each toggle flips the green light,
                // so the number of toggles decides whether it ends lit or dark.
                if (greenLightTimer >= (GreenLightTime - GreenLightBlinkingTime) && greenLightTimer <= GreenLightTime)
                {
                    // blinkTimer starts at GreenLightBlinkTime from Awake, so the first frame in
                    // the window toggles at once. After that it toggles every GreenLightBlinkTime
                    // seconds (0.5 by default).
                    blinkTimer += Time.deltaTime;
                    if (blinkTimer >= GreenLightBlinkTime)
                    {
                        greenColorChanger.ChangeColor();
                        blinkTimer = 0;
                    }
                }

                // showRedLight makes this run once per component lifetime. Nothing shown resets it
                // or greenLightTimer, so a second LevelStartedEvent would not raise the DNS event
                // again.
                if (greenLightTimer >= GreenLightTime && !showRedLight)
                {
                    // Green is toggled once more here, assuming the blink toggles left it in the
                    // shown state. Changing the blink count or interval can leave the light in the
                    // opposite state.
                    greenColorChanger.ChangeColor();
                    redColorChanger.ChangeColor();
                    showRedLight = true;
                    EventManager.Instance.Raise(new SkijumperDNSEvent());
                }
            }
        }

        private void OnSkijumperStarted(SkijumperStartEvent e)
        {
            Debug.Log("TrafficLightManager SkijumperStarted");

            // Clearing started and deactivating the object stops Update, so no DNS event can
            // follow a start.
            started = false;
            gameObject.SetActive(false);
        }

        private void OnLevelStarted(LevelStartedEvent e)
        {
            gameObject.SetActive(true);
            started = true;
            Debug.Log("TrafficLightManager OnLevelStarted");
        }

        public override void SubscribeEvents()
        {
            EventManager.Instance.AddListener<LevelStartedEvent>(OnLevelStarted);
            EventManager.Instance.AddListener<SkijumperStartEvent>(OnSkijumperStarted);
        }

        public override void UnsubscribeEvents()
        {
            EventManager.Instance.RemoveListener<LevelStartedEvent>(OnLevelStarted);
            EventManager.Instance.RemoveListener<SkijumperStartEvent>(OnSkijumperStarted);
        }
    }
}
