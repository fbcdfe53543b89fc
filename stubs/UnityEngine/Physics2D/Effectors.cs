// Stand-in for Unity's 2D physics (plain; the solver is in Physics2D.cs): the area effector (the wind).
namespace UnityEngine
{
    // Pushes every dynamic body whose centre lies inside a collider on the same object.
    public sealed class AreaEffector2D : Behaviour
    {
        // Degrees, counter-clockwise from the object's x axis.
        public float forceAngle { get; set; }
        public float forceMagnitude { get; set; }

        // Added to the angular drag of the bodies inside.
        public float angularDrag { get; set; }
    }
}
