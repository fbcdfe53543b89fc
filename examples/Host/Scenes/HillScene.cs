using System.Collections.Generic;
using System.IO;
using SQLite;
using UnityEngine;
using UnityEngine.EventSystems;
using Vallatec.Skijumper2.Assets.Scripts;
using Vallatec.Skijumper2.Assets.Scripts.Collisions;
using Vallatec.Skijumper2.Assets.Scripts.Controllers;
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.GameObjects;
using static Skijumper2.Host.SceneKit;

namespace Skijumper2.Host
{
    // One builder for every hill scene (Hill.SceneName in the database): the hill's profile made from its K and
    // HS, the jumper, the camera and the game's UI. Each part is a method; HillScene.*.cs files add theirs.
    public static partial class HillScene
    {
        // Scene units a metre: distances along the landing slope count half (GameConstants.DistanceMultiplyer).
        private const float Scale = 2;

        public static void Register()
        {
            string packaged = Path.Combine(Application.dataPath, "assets", GameConstants.DatabaseName);
            using (var db = new SQLiteConnection(packaged, SQLiteOpenFlags.ReadOnly))
            {
                foreach (var name in db.QueryScalars<string>("SELECT SceneName FROM Hill"))
                {
                    PlayerLoop.RegisterScene(name, () => Build(name));
                }
            }
        }

        public static void Build(string sceneName)
        {
            var hill = GameManager.Instance().HillService.GetHillWithSceneName(sceneName);
            new GameObject("EventSystem").AddComponent<EventSystem>();
            BuildCamera();
            var hillObject = BuildHill(hill);
            BuildJumper(hillObject.transform.Find("Start").position);
            BuildGameplay();
        }

        private static void BuildCamera()
        {
            var camera = new GameObject("Main Camera") { tag = Tags.MainCamera };
            camera.transform.position = new Vector3(0, 0, -10);
            camera.AddComponent<Camera>();
            camera.AddComponent<CameraFollowScript>();
            camera.AddComponent<CameraShake>();
            camera.AddComponent<CameraController>();
        }

        // The inrun (35 degrees, a transition, a 10-degree table ending at the jump point, the origin) and the
        // landing slope: the knoll, 35 degrees to K, easing to 30 at HS, the transition and the flat outrun.
        private static HillGameObject BuildHill(Hill hill)
        {
            float k = hill.KPoint * Scale, hs = hill.HSPoint * Scale, outrun = 0.3f * k + 30;
            var root = new GameObject("Hill") { tag = Tags.Hill };
            var hillObject = root.AddComponent<HillGameObject>();
            hillObject.SceneName = hill.SceneName;
            hillObject.JumpPoint = Mark("JumpPoint", root, Vector2.zero);

            var inrun = new List<(float, float)> { (35, 0.6f * k + 40) };
            for (int i = 1; i <= 8; i++)
            {
                inrun.Add((35 - 25 * i / 8f, (0.15f * k + 20) / 8));
            }
            inrun.Add((10, 0.04f * k + 8));
            var inrunPoints = Trace(Vector2.zero, inrun);
            var top = -inrunPoints[inrunPoints.Count - 1];
            root.AddComponent<EdgeCollider2D>().points = Trace(top, inrun).ToArray();
            Mark("Start", root, Trace(top, new[] { (35f, 6f) })[1]);

            var landing = new List<(float, float)>();
            float step = k / 25;
            for (float d = 0; d < hs + outrun + 0.3f * k + 60; d += step)
            {
                float at = d + step / 2;
                landing.Add((at < 0.3f * k ? 12 + 23 * at / (0.3f * k) : at < k ? 35 : at < hs ? 35 - 5 * (at - k) / (hs - k)
                    : at < hs + outrun ? 30 * (1 - (at - hs) / outrun) : 0, step));
            }
            var landingPoints = Trace(new Vector2(0, -(0.02f * k + 3)), landing);
            landingPoints.Insert(0, landingPoints[0] - new Vector2(4, 0));
            var slope = new GameObject("Landing") { tag = Tags.Landing };
            slope.transform.SetParent(root.transform, false);
            hillObject.Landing = slope.AddComponent<EdgeCollider2D>();
            hillObject.Landing.points = landingPoints.ToArray();
            hillObject.Landing.sharedMaterial = new PhysicsMaterial2D { friction = 0.3f };
            hillObject.FallPoint = Mark("FallPoint", root, landingPoints[(int)((hs + outrun) / step) + 1]);
            hillObject.EndPoint = Mark("EndPoint", root, landingPoints[(int)((hs + outrun + 0.2f * k + 40) / step) + 1]);

            var bottom = landingPoints[landingPoints.Count - 1];
            var wind = new GameObject("FlyAreaEffector");
            wind.transform.SetParent(root.transform, false);
            var area = wind.AddComponent<BoxCollider2D>();
            area.isTrigger = true;
            area.size = new Vector2(bottom.x, -bottom.y + 60);
            area.offset = new Vector2(bottom.x / 2, bottom.y / 2 + 30);
            wind.AddComponent<AreaEffector2D>();

            var remover = new GameObject("Remover", typeof(Remover));
            var below = remover.AddComponent<BoxCollider2D>();
            below.isTrigger = true;
            below.size = new Vector2(bottom.x - top.x + 200, 20);
            below.offset = new Vector2((bottom.x + top.x) / 2, bottom.y - 40);
            return hillObject;
        }

        private static GameObject Mark(string name, GameObject hill, Vector2 position)
        {
            var mark = new GameObject(name);
            mark.transform.SetParent(hill.transform, false);
            mark.transform.localPosition = position;
            return mark;
        }

        // The points from start of a line of segments, each (degrees downwards, length), left to right.
        private static List<Vector2> Trace(Vector2 start, IEnumerable<(float, float)> segments)
        {
            var points = new List<Vector2> { start };
            foreach (var (angle, length) in segments)
            {
                float radians = angle * Mathf.Deg2Rad;
                start += new Vector2(Mathf.Cos(radians), -Mathf.Sin(radians)) * length;
                points.Add(start);
            }
            return points;
        }
    }
}
