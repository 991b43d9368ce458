// Stand-in for Unity's physics modules (Rigidbody, Rigidbody2D, 2D colliders, Physics2D.OverlapPoint),
// Unity Analytics (CustomEvent prints) and the Social API (no user ever signs in).
// Bodies only fall under gravity and carry their velocity; there are no collisions.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    /// <summary>
    /// A 3D body. A non-kinematic body on an active object falls under Physics.gravity and moves its
    /// transform by its velocity at each Physics.Simulate step. AddForce (force mode) acts at the next step.
    /// A body made kinematic stops: it keeps no velocity or force for when it moves again.
    /// </summary>
    public class Rigidbody : Component
    {
        Vector3 force;
        bool kinematic;
        public Vector3 velocity { get; set; }
        public bool isKinematic
        {
            get { return kinematic; }
            set { kinematic = value; if (value) { velocity = Vector3.zero; force = Vector3.zero; } }
        }
        public void AddForce(Vector3 force) { if (!isKinematic) this.force += force; }

        internal void Step(float dt)
        {
            velocity += (force + Physics.gravity) * dt;
            force = Vector3.zero;
            transform.position += velocity * dt;
        }
    }

    /// <summary>A 2D body: while simulated it falls under Physics2D gravity and moves its transform's x/y.</summary>
    public class Rigidbody2D : Component
    {
        Vector2 force;
        public Vector2 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public bool simulated { get; set; } = true;
        public void AddForce(Vector2 force) { if (simulated) this.force += force; }

        internal void Step(float dt)
        {
            float m = mass > 0 ? mass : 1f;
            velocity += (force * (1f / m) + Physics2D.gravity) * dt;
            force = Vector2.zero;
            Vector3 p = transform.position;
            transform.position = new Vector3(p.x + velocity.x * dt, p.y + velocity.y * dt, p.z);
        }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        /// <summary>Components of type T on active objects, in hierarchy order.</summary>
        internal static List<T> Live<T>() where T : Component =>
            Engine.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToList();

        /// <summary>One physics step of dt seconds for every live, non-kinematic body on an active object.
        /// The frame loop calls it after FixedUpdate.</summary>
        public static void Simulate(float step)
        {
            foreach (Rigidbody b in Live<Rigidbody>()) if (b && !b.isKinematic) b.Step(step);
        }
    }

    public static class Physics2D
    {
        internal static Vector2 gravity = new Vector2(0, -9.81f);

        /// <summary>One 2D physics step, as Physics.Simulate.</summary>
        public static void Simulate(float step)
        {
            foreach (Rigidbody2D b in Physics.Live<Rigidbody2D>()) if (b && b.simulated) b.Step(step);
        }

        /// <summary>The enabled collider on an active object whose world area holds the point; of several,
        /// the last in hierarchy order (the topmost). Null if none.</summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            return Physics.Live<Collider2D>().LastOrDefault(c => c.isActiveAndEnabled && c.Holds(point));
        }
    }

    /// <summary>Base 2D collider; its area is given by the box or circle subclass, in world space from
    /// the transform's position and lossyScale (rotation ignored).</summary>
    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        internal abstract bool Holds(Vector2 point);

        internal Vector2 WorldCentre(out Vector3 scale)
        {
            Vector3 p = transform.position;
            scale = transform.lossyScale;
            return new Vector2(p.x + offset.x * scale.x, p.y + offset.y * scale.y);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
        internal override bool Holds(Vector2 point)
        {
            Vector2 c = WorldCentre(out Vector3 s);
            return Math.Abs(point.x - c.x) <= Math.Abs(size.x * s.x) / 2f && Math.Abs(point.y - c.y) <= Math.Abs(size.y * s.y) / 2f;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override bool Holds(Vector2 point)
        {
            Vector2 c = WorldCentre(out Vector3 s);
            float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)), dx = point.x - c.x, dy = point.y - c.y;
            return dx * dx + dy * dy <= r * r;
        }
    }

    /// <summary>Platform sign-in (Game Center / Play Games): no user is ever signed in.</summary>
    public static class Social
    {
        class NoUser : ILocalUser
        {
            public bool authenticated => false;
            public void Authenticate(Action<bool> callback) => callback?.Invoke(false);
        }

        public static ILocalUser localUser { get; } = new NoUser();
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback?.Invoke(false);
        public static void ReportScore(long score, string board, Action<bool> callback) => callback?.Invoke(false);
        public static void ShowAchievementsUI() => Console.WriteLine("Social.ShowAchievementsUI");
        public static void ShowLeaderboardUI() => Console.WriteLine("Social.ShowLeaderboardUI");
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile { }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter { internal static class GameCenterNamespace { } }

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        /// <summary>Prints one line: "Analytics: NAME key=value key=value".</summary>
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var line = new System.Text.StringBuilder("Analytics: ").Append(customEventName);
            if (eventData != null)
                foreach (var kv in eventData) line.Append(' ').Append(kv.Key).Append('=').Append(Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture));
            Console.WriteLine(line.ToString());
            return AnalyticsResult.Ok;
        }
    }
}
