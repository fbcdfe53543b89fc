using System;
using UnityEngine;
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Skijumper;

namespace Vallatec.Skijumper2.Assets.Scripts.Behaviors
{
    /// <summary>
    /// One of the five style judges. A judge watches from the jump point (Started) to the fall
    /// point (Ended) and gives 20 points less the landing and outrun faults that the jump's flags
    /// show, each phase capped by JudgeConstants; a fall takes both phases' maximum.
    /// </summary>
    public class JudgingBehavior : MonoBehaviour
    {
        public Judge Judge;

        public bool Started { get; set; }
        public bool Ended { get; set; }
        public double StylePoints { get; private set; }

        /// <summary>
        /// Works out the marks; false when the judge did not see the whole jump.
        /// </summary>
        public bool CalculateStylePoint()
        {
            if (!Started || !Ended)
            {
                return false;
            }
            double landing, outrun;
            if (SkijumperBehavior.HasFallen)
            {
                landing = JudgeConstants.MAX_LANDING;
                outrun = JudgeConstants.MAX_SLIDING;
            }
            else
            {
                landing = SkijumperPhysicsBehavior.TelemarkLandingAngles ? 0 : JudgeConstants.BOTH_FEET_LANDING;
                outrun = (SkijumperBehavior.HasArmsTouched ? JudgeConstants.HAND_TOUCH_SLIDING : 0)
                    + (SkijumperBehavior.HasBottomTouched ? JudgeConstants.BOTTOM_TOUCH_SLIDING : 0)
                    + (SkijumperBehavior.HasSquat ? JudgeConstants.HAS_SQUAT : 0);
            }
            StylePoints = 20 - Math.Min(landing, JudgeConstants.MAX_LANDING) - Math.Min(outrun, JudgeConstants.MAX_SLIDING);
            return true;
        }

        public void Reset()
        {
            Started = false;
            Ended = false;
            StylePoints = 0;
        }
    }
}
