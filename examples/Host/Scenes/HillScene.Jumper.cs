/*
 * Builds the ski jumper as twelve 2D rigid bodies under one Skijumper root, joined by limited
 * hinges, then bends the rig from its standing pose into the crouch and ties it to the skis with a
 * spring and distance joints. Part records each body's standing offset and Hinge records each
 * joint with its crouch angle. One physics step then lets the hinges settle, and those records
 * place every part in turn. Last come the helmet, goggles, vest, shadow and player-collider
 * children and the five judges.
 */
using System.Collections.Generic;
using UnityEngine;
using Vallatec.Skijumper2.Assets.Scripts;
using Vallatec.Skijumper2.Assets.Scripts.Behaviors;
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Game.Replay;
using Vallatec.Skijumper2.Assets.Scripts.ScriptableObjects.Variables;
using Vallatec.Skijumper2.Assets.Scripts.Skijumper;

namespace Skijumper2.Host
{
    public static partial class HillScene
    {
        // The jumper: twelve parts made standing on their skis and turned to the inrun. Its hinges take this pose
        // as angle 0 (the poses' limits count from it: ski - boot (toe) - leg (ankle) - thigh (knee) - torso (hips)
        // - head and arms); then it crouches as its wait pose asks, and the heel springs and the distance joints
        // that hold the crouch until the take-off are fixed at their lengths there.
        private static void BuildJumper(Vector3 start)
        {
            var root = new GameObject("Skijumper");
            var physics = root.AddComponent<SkijumperPhysicsBehavior>();
            // The behavior is looked up, not added, so it must already be on the root once
            // SkijumperPhysicsBehavior is added; otherwise it is null here and below.
            var behavior = root.GetComponent<SkijumperBehavior>();
            var jumper = root.AddComponent<SkijumperGameObject>();
            jumper.behavior = behavior;
            jumper.physicsBehavior = physics;
            root.AddComponent<SkijumperController>();
            root.AddComponent<LineRenderer>();
            behavior.SnowSplash = PlayerLoop.NewPrefab("SnowSplash");
            var standing = new Dictionary<Rigidbody2D, Vector2>();
            // Every part is laid out along this -35 degree rotation about z.
            var inrun = Quaternion.Euler(0, 0, -35);

            // Each part is placed at its standing offset turned by the inrun rotation, e.g. the
            // head lies 3.93 units along the rotated up axis from start. A height of 0 makes a
            // circle with the width as its radius. Bodies start kinematic, and only tagged parts
            // get SkijumperCollision.
            Rigidbody2D Part(string name, string tag, float y, float width, float height, float x = 0)
            {
                var part = new GameObject(name) { tag = tag };
                part.transform.SetParent(root.transform, false);
                part.transform.position = start + inrun * new Vector3(x, y);
                part.transform.rotation = inrun;
                if (height == 0)
                {
                    part.AddComponent<CircleCollider2D>().radius = width;
                }
                else
                {
                    part.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
                }
                part.AddComponent<SpriteRenderer>().size = new Vector2(width, height);
                part.AddComponent<ReplayBodyKey>();
                var body = part.AddComponent<Rigidbody2D>();
                body.isKinematic = true;
                if (tag != "Untagged")
                {
                    part.AddComponent<SkijumperCollision>();
                }
                // The standing offset is kept for the crouch pass below.
                standing[body] = new Vector2(x, y);
                return body;
            }

            var hinges = new List<(Rigidbody2D, Rigidbody2D, Vector2, float)>();
            // The anchor is in the part's local space and the joint ties the part to its parent;
            // the crouch angle is kept with the anchor for the crouch pass.
            HingeJoint2D Hinge(Rigidbody2D part, Rigidbody2D parent, float y, float crouch, float x = 0)
            {
                var hinge = part.gameObject.AddComponent<HingeJoint2D>();
                hinge.connectedBody = parent;
                hinge.anchor = new Vector2(x, y);
                hinge.useLimits = true;
                hinges.Add((part, parent, hinge.anchor, crouch));
                return hinge;
            }

            physics.Head = Part("Head", Tags.Head, 3.93f, 0.25f, 0);
            physics.Head.gameObject.AddComponent<SkijumperHeadCollision>();
            physics.Torso = Part("Torso", Tags.Torso, 3.03f, 0.45f, 1.3f);
            physics.LeftArm = Part("LeftArm", "Untagged", 3.0f, 0.15f, 1.1f);
            physics.RightArm = Part("RightArm", "Untagged", 3.0f, 0.15f, 1.1f);
            physics.LeftThight = Part("LeftThight", Tags.Thight_Left, 1.88f, 0.3f, 1);
            physics.RightThight = Part("RightThight", Tags.Thight_Right, 1.88f, 0.3f, 1);
            physics.LeftLeg = Part("LeftLeg", "Untagged", 0.88f, 0.25f, 1);
            physics.RightLeg = Part("RightLeg", "Untagged", 0.88f, 0.25f, 1);
            physics.LeftBoot = Part("LeftBoot", Tags.Boot_Left, 0.23f, 0.5f, 0.3f);
            physics.RightBoot = Part("RightBoot", Tags.Boot_Right, 0.23f, 0.5f, 0.3f);
            // Both skis sit 0.3 ahead of the other parts' axis.
            physics.LeftSki = Part("LeftSki", "Ski", 0.04f, 5, 0.08f, 0.3f);
            physics.RightSki = Part("RightSki", "Ski", 0.04f, 5, 0.08f, 0.3f);
            // Masses as the prefab's inspector would carry them: the take-off's impulses (38 each on the legs, the skis
            // and the torso) assume bodies heavier than Unity's default 1.
            foreach (var (part, mass) in new[] { (physics.Head, 4f), (physics.Torso, 6f), (physics.LeftArm, 2.8f),
                (physics.RightArm, 2.8f), (physics.LeftThight, 5.6f), (physics.RightThight, 5.6f), (physics.LeftLeg, 4f),
                (physics.RightLeg, 4f), (physics.LeftBoot, 2.8f), (physics.RightBoot, 2.8f), (physics.LeftSki, 3.2f),
                (physics.RightSki, 3.2f) })
            {
                part.mass = mass;
            }
            var legs = new[] { (physics.LeftThight, physics.LeftLeg, physics.LeftBoot, physics.LeftSki),
                (physics.RightThight, physics.RightLeg, physics.RightBoot, physics.RightSki) };
            foreach (var (thigh, leg, boot, ski) in legs)
            {
                // Each leg chains ski, boot, leg, thigh and torso, so the torso gets two hinges,
                // one to each thigh. The motor has speed 0 and torque 100, so it holds the
                // torso-to-thigh angle against up to that torque.
                Hinge(boot, ski, -0.15f, 4, 0.25f);
                Hinge(leg, boot, -0.5f, 45);
                Hinge(thigh, leg, -0.5f, -125);
                Hinge(physics.Torso, thigh, -0.65f, 155).motor = new JointMotor2D { motorSpeed = 0, maxMotorTorque = 100 };
            }
            // The head and both arms hang from the torso and are added after both legs, so they
            // come later in the hinge list.
            Hinge(physics.Head, physics.Torso, -0.25f, -25);
            foreach (var arm in new[] { physics.LeftArm, physics.RightArm })
            {
                arm.gameObject.AddComponent<SkijumperArmCollision>().SkijumperBehavior = behavior;
                Hinge(arm, physics.Torso, 0.55f, 7);
            }

            // The hinges meet standing; then each part turns by its crouch angle about its joint.
            Physics2D.Simulate(Time.fixedDeltaTime);
            // Hinges run in the order they were added, parent before child in each chain, so each
            // parent is already posed when its child moves. The torso is posed twice, once per
            // thigh, and the right thigh's pass is the one that stays.
            foreach (var (part, parent, anchor, crouch) in hinges)
            {
                // The joint is the part's anchor expressed in the parent's standing frame, carried
                // into the world by the parent's current pose. For the leg on the boot: (0, 0.88)
                // + (0, -0.5) - (0, 0.23) = (0, 0.15) in the boot's frame.
                Vector3 joint = parent.transform.TransformPoint(standing[part] + anchor - standing[parent]);
                // Each part turns by its crouch angle from its parent. With the ski still at -35
                // degrees, the boot comes to -39, the leg to -84, the thigh to 41 and the torso to
                // -114. eulerAngles returns 0 to 360, so -35 reads back as 325, which gives the
                // same turn.
                part.transform.rotation = Quaternion.Euler(0, 0, parent.transform.eulerAngles.z - crouch);
                // The part is moved so that its rotated anchor lands exactly on the joint found
                // above.
                part.transform.position = joint - part.transform.rotation * anchor;
            }
            foreach (var (thigh, leg, boot, ski) in legs)
            {
                // Per leg, a spring joins the boot's rear to the ski's rear, a distance joint
                // joins the leg to a point 0.47 along the ski, and another joins the torso, 0.65
                // up, to 0.7 along the ski.
                var heel = boot.gameObject.AddComponent<SpringJoint2D>();
                heel.connectedBody = ski;
                heel.anchor = new Vector2(-0.25f, -0.15f);
                heel.connectedAnchor = new Vector2(-0.55f, 0.04f);
                var shin = leg.gameObject.AddComponent<DistanceJoint2D>();
                shin.connectedBody = ski;
                shin.connectedAnchor = new Vector2(0.47f, 0.04f);
                var crouch = physics.Torso.gameObject.AddComponent<DistanceJoint2D>();
                crouch.connectedBody = ski;
                crouch.anchor = new Vector2(0, 0.65f);
                crouch.connectedAnchor = new Vector2(0.7f, 0.04f);
            }

            var head = physics.Head.transform;
            physics.Helmet = Child("Helmet", head);
            physics.Goggles = Child("Goggles", head);
            physics.GogglesString = Child("GogglesString", head);
            jumper.westColor = Child("West", physics.Torso.transform).GetComponent<SpriteRenderer>();
            // The leader's vest colour is a ColorVariable created here and set to yellow.
            jumper.westLeaderColor = ScriptableObject.CreateInstance<ColorVariable>();
            jumper.westLeaderColor.Value = Color.yellow;
            Child("Shadow", physics.Torso.transform).tag = Tags.PlayerShadow;
            // The player trigger is a circle collider on a child of the torso, so it moves with
            // the torso.
            var player = Child("PlayerCollider", physics.Torso.transform);
            player.tag = Tags.Player;
            player.AddComponent<CircleCollider2D>().isTrigger = true;

            var judges = new GameObject("Judges").transform;
            // Five judges, one for each Judge value from 0 to 4. Each is named "Judge" plus the
            // enum value's name, and that value is also stored on the judge.
            behavior.judges = new JudgingBehavior[5];
            for (int i = 0; i < 5; i++)
            {
                var judge = new GameObject("Judge" + (Judge)i).AddComponent<JudgingBehavior>();
                judge.transform.SetParent(judges, false);
                judge.Judge = (Judge)i;
                behavior.judges[i] = judge;
            }
        }

        private static GameObject Child(string name, Transform parent)
        {
            // Each child is a SpriteRenderer object set under its parent with its local transform
            // kept, so it starts on the parent's position.
            var child = new GameObject(name, typeof(SpriteRenderer));
            child.transform.SetParent(parent, false);
            return child;
        }
    }
}
