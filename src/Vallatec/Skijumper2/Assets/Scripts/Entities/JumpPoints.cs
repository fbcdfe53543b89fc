using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.Entities
{
    /// <summary>
    /// One jump's distance, speed and style marks on a hill. The points follow the usual rules:
    /// distance points are 60 at K (120 on a ski flying hill) plus or minus a metre value per metre,
    /// style points are the five marks without the highest and the lowest.
    /// </summary>
    public class JumpPoints
    {
        public JumpPoints(Hill hill)
        {
            Hill = hill;
            StylePoints = new Dictionary<Judge, double>();
            foreach (Judge judge in Enum.GetValues(typeof(Judge)))
            {
                StylePoints[judge] = 0;
            }
        }

        public Hill Hill { get; private set; }
        public double Distance { get; set; }
        public double Speed { get; set; }
        public Vector3 LandingPoint { get; set; }
        public Round Round { get; set; }
        public Dictionary<Judge, double> StylePoints { get; private set; }

        public void AddStylePoints(Judge judge, double points)
        {
            StylePoints[judge] = points;
        }

        public double DistancePoints
        {
            get
            {
                int k = Hill.KPoint;
                double metre = k >= 170 ? 1.2 : k >= 100 ? 1.8 : k >= 80 ? 2.0 : k >= 70 ? 2.2 : k >= 60 ? 2.4 : k >= 50 ? 2.8 : 3.2;
                double atK = Hill.HillType == HillLevel.SkiFlyingHill ? 120 : 60;
                return Math.Max(0, atK + (Distance - k) * metre);
            }
        }

        public double TotalStylePoints
        {
            get { return StylePoints.Values.Sum() - StylePoints.Values.Max() - StylePoints.Values.Min(); }
        }

        public double TotalPoints
        {
            get { return DistancePoints + TotalStylePoints; }
        }
    }
}
