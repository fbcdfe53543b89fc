// Stand-in for the Unity engine API: placeholder for UnityEngine.Physics2D until the 2D physics stand-in
// lands; the physics helper replaces this file. The frame loop calls Simulate after each FixedUpdate step.
namespace UnityEngine
{
    public static class Physics2D
    {
        public static bool Simulate(float step)
        {
            return true;
        }
    }
}
