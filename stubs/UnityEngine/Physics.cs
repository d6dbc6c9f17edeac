// Stand-in for the Unity engine's 2D and 3D physics (UnityEngine), kept plain: bodies integrate
// gravity, damping and forces; colliders overlap by their bounds and send the enter and exit
// messages. No solver: nothing is pushed apart.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public float gravityScale = 1f;
        public float linearDamping;
        Vector2 force;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += force / mass;
            else this.force += force;
        }

        internal void Step(float dt)
        {
            // Gravity is fixed at -9.81 on y here, where Unity reads Physics2D.gravity, which can
            // be changed.
            velocity += new Vector2(0f, -9.81f) * gravityScale * dt + force / mass * dt;
            velocity /= 1f + dt * linearDamping;
            force = Vector2.zero;
            transform.position += (Vector3)(velocity * dt);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;

        internal void Step(float dt)
        {
            if (isKinematic) return;
            velocity += new Vector3(0f, -9.81f, 0f) * dt;
            transform.position += velocity * dt;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal abstract Vector2 Size { get; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2 Size => new Vector2(2f * radius, 2f * radius);
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(0.5f, 1f);

        internal override Vector2 Size => size;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2 Size => size;
    }

    public abstract class Collider : Behaviour
    {
        public bool isTrigger;

        internal abstract Vector3 Size { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override Vector3 Size => size;
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
    }

    public class Collision2D
    {
        ContactPoint2D contact;

        public Collider2D collider { get; }

        internal Collision2D(Collider2D collider, Vector2 normal)
        {
            this.collider = collider;
            contact.normal = normal;
        }

        /// <summary>
        /// The index is ignored and the single stored contact is returned; Unity keeps one entry
        /// per contact point.
        /// </summary>
        public ContactPoint2D GetContact(int index) => contact;
    }

    internal static class Physics
    {
        static HashSet<(Behaviour, Behaviour)> touching = new HashSet<(Behaviour, Behaviour)>();

        internal static void Reset() => touching.Clear();

        internal static void Step(float dt)
        {
            foreach (var body in Engine.All<Rigidbody2D>().Where(b => b.gameObject.activeInHierarchy)) body.Step(dt);
            foreach (var body in Engine.All<Rigidbody>().Where(b => b.gameObject.activeInHierarchy)) body.Step(dt);

            var colliders = Engine.All<Behaviour>().Where(c => (c is Collider2D || c is Collider) && c.onEnabled).ToList();
            var now = new HashSet<(Behaviour, Behaviour)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var pair = (colliders[i], colliders[j]);
                    if (Overlap(pair.Item1, pair.Item2)) now.Add(pair);
                }
            }
            var began = now.Except(touching).ToList();
            var ended = touching.Except(now).Where(p => p.Item1 && p.Item2).ToList();
            touching = now;
            foreach (var (a, b) in began) Send(a, b, "Enter");
            foreach (var (a, b) in ended) Send(a, b, "Exit");
        }

        /// <summary>A pair is tested only where one side has a body, and a 2D one only with 2D.</summary>
        static bool Overlap(Behaviour a, Behaviour b)
        {
            if (a is Collider2D a2 && b is Collider2D b2)
            {
                if (!HasBody<Rigidbody2D>(a) && !HasBody<Rigidbody2D>(b)) return false;
                Vector2 gap = a.transform.position - b.transform.position;
                // Circles and capsules are tested as their bounding boxes, so two circles touch
                // here at the corners of their squares, where Unity tests the real shapes.
                Vector2 reach = (Scaled(a2.Size, a.transform) + Scaled(b2.Size, b.transform)) / 2f;
                return Math.Abs(gap.x) < reach.x && Math.Abs(gap.y) < reach.y;
            }
            if (a is Collider a3 && b is Collider b3)
            {
                if (!HasBody<Rigidbody>(a) && !HasBody<Rigidbody>(b)) return false;
                var gap = a.transform.position - b.transform.position;
                var reach = (Scaled(a3.Size, a.transform) + Scaled(b3.Size, b.transform)) / 2f;
                return Math.Abs(gap.x) < reach.x && Math.Abs(gap.y) < reach.y && Math.Abs(gap.z) < reach.z;
            }
            return false;
        }

        static Vector3 Scaled(Vector3 size, Transform t)
            => new Vector3(size.x * Math.Abs(t.localScale.x), size.y * Math.Abs(t.localScale.y), size.z * Math.Abs(t.localScale.z));

        static bool HasBody<T>(Component c)
        {
            for (var t = c.transform; t != null; t = t.parent)
            {
                if (t.GetComponent<T>() != null) return true;
            }
            return false;
        }

        static void Send(Behaviour a, Behaviour b, string phase)
        {
            // Only Enter and Exit are sent, never a Stay message, and a solid 2D pair gets no
            // OnCollisionExit2D and a 3D pair no collision message at all, unlike Unity.
            if (a is Collider2D a2 && b is Collider2D b2)
            {
                if (a2.isTrigger || b2.isTrigger)
                {
                    Engine.SendAll(a.gameObject, "OnTrigger" + phase + "2D", b);
                    Engine.SendAll(b.gameObject, "OnTrigger" + phase + "2D", a);
                }
                else if (phase == "Enter")
                {
                    // The normal is the direction between the two centres, where Unity reports the
                    // surface normal at the contact point.
                    Vector2 normal = (a.transform.position - b.transform.position).normalized;
                    Engine.SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D(b2, normal));
                    Engine.SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D(a2, -normal));
                }
            }
            else if (((Collider)a).isTrigger || ((Collider)b).isTrigger)
            {
                Engine.SendAll(a.gameObject, "OnTrigger" + phase, b);
                Engine.SendAll(b.gameObject, "OnTrigger" + phase, a);
            }
        }
    }
}
