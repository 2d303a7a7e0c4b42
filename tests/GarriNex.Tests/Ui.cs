using System.Text;
using TelteLor.UI;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace GarriNex.Tests
{
    /// <summary>A screen's parts as the game places them: a main camera, objects, touches on them.</summary>
    public static class Ui
    {
        /// <summary>The main camera: orthographic, 5 units up from the centre, looking down +z from z = -10.</summary>
        public static Camera Camera()
        {
            GameObject go = new GameObject("UICamera") { tag = "MainCamera" };
            go.transform.position = new Vector3(0, 0, -10);
            Camera c = go.AddComponent<Camera>();
            c.orthographic = true;
            c.orthographicSize = 5;
            return c;
        }

        public static T Add<T>(string name, Transform parent = null) where T : Component
        {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            return go.AddComponent<T>();
        }

        public static TextLabel Label(string name, Transform parent = null)
        {
            TextLabel l = Add<TextLabel>(name, parent);
            l.font = new Font("Default");
            l.font_size = 20;
            l.outline = false;
            l.halign = TextLabel.HAlign.Left;
            l.valign = TextLabel.VAlign.Top;
            return l;
        }

        public static BoxCollider Box(Component c, Vector3 center, Vector3 size)
        {
            BoxCollider b = c.gameObject.AddComponent<BoxCollider>();
            b.center = center;
            b.size = size;
            return b;
        }

        static Touch At(Vector3 world, TouchPhase phase)
        {
            return new Touch { position = UnityEngine.Camera.main.WorldToScreenPoint(world), phase = phase, tapCount = 1 };
        }

        /// <summary>A finger down on the point, then up, a frame each.</summary>
        public static void Tap(Vector3 world)
        {
            Input.InjectTouches(At(world, TouchPhase.Began));
            Input.InjectTouches(At(world, TouchPhase.Ended));
            Engine.Step(3);
        }

        /// <summary>A finger down, moved in steps, then up where it stopped.</summary>
        public static void Drag(Vector3 from, Vector3 to, int steps)
        {
            Input.InjectTouches(At(from, TouchPhase.Began));
            for (int i = 1; i <= steps; i++) Input.InjectTouches(At(Vector3.Lerp(from, to, (float)i / steps), TouchPhase.Moved));
            Input.InjectTouches(At(to, TouchPhase.Ended));
            Engine.Step(steps + 3);
        }

        /// <summary>Runs the player loop until the condition holds, giving file and socket work real time.</summary>
        public static bool Until(System.Func<bool> condition, int milliseconds = 30000)
        {
            System.Diagnostics.Stopwatch w = System.Diagnostics.Stopwatch.StartNew();
            while (!condition())
            {
                if (w.ElapsedMilliseconds > milliseconds) return false;
                Engine.Step();
                System.Threading.Thread.Sleep(1);
            }
            return true;
        }

        /// <summary>The label's letters read back from its mesh: each glyph's atlas cell is its code.</summary>
        public static string Letters(TextLabel l)
        {
            Vector2[] uv = l.GetComponent<MeshFilter>().sharedMesh.uv;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < uv.Length; i += 4)
                sb.Append((char)(Mathf.RoundToInt(uv[i + 2].y * 64) * 64 + Mathf.RoundToInt(uv[i + 2].x * 64)));
            return sb.ToString();
        }
    }
}
