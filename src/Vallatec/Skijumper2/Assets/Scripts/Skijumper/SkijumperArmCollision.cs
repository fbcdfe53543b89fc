/*
 * Reacts to this arm collider's first contact with an object tagged Landing: it sets the shared
 * HasArmsTouched flag on SkijumperBehavior and spawns its SnowSplash at the first contact point.
 */
using Vallatec.Skijumper2.Assets.Scripts.Game.Extensions;
using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.Skijumper
{
  public class SkijumperArmCollision : MonoBehaviour
  {
    public SkijumperBehavior SkijumperBehavior;

    void Start()
    {
      if (SkijumperBehavior == null)
      {
        Debug.LogError("Unable to initialize SkijumperSkiCollision");
      }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
      // The flag lives on SkijumperBehavior, so only one splash spawns until something there
      // clears it.
      if (!SkijumperBehavior.HasArmsTouched && coll.gameObject.tag == Tags.Landing)
      {
        SkijumperBehavior.HasArmsTouched = true;
        Vector2 contactPoint = coll.contacts[0].point;
        Vector2 normal = coll.contacts[0].normal;
        var rotatedNormal = normal.Rotate(90);
        var rotation = new Quaternion();
        rotation.x = contactPoint.x;
        rotation.y = rotatedNormal.y;
        Instantiate(SkijumperBehavior.SnowSplash, coll.contacts[0].point, rotation);
      }
    }
  }
}
