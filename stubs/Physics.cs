// Stand-in for Unity's 2D physics (Rigidbody2D, Collider2D, BoxCollider2D, Physics2D): not Unity.
// Bodies move by their velocity and gravity each step; boxes are axis-aligned and all triggers.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public enum RigidbodyInterpolation2D {
        None,
        Interpolate
    }

    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public float gravityScale = 1;
        /// <summary>
        /// Nothing in this stub reads it, so it has no effect, unlike Unity.
        /// </summary>
        public RigidbodyInterpolation2D interpolation;

        /// <summary>Degrees: the object's z angle.</summary>
        public float rotation {
            get { return transform.angle; }
            set { transform.angle = value; }
        }

        public void MoveRotation(float angle) {
            // Sets the angle at once, whereas Unity applies MoveRotation at the next physics step.
            rotation = angle;
        }
    }

    public struct Bounds {
        public Vector3 center, size;
    }

    public class Collider2D : Behaviour {
        public virtual Bounds bounds {
            get { return new Bounds { center = transform.position }; }
        }
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        public override Bounds bounds {
            get { return new Bounds { center = transform.position + offset, size = size }; }
        }
    }

    public static class Physics2D {
        const float gravity = -9.81f;
        /// <summary>The pairs that overlapped at the last step, each with the lower id first.</summary>
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static int OverlapAreaNonAlloc(Vector2 pointA, Vector2 pointB, Collider2D[] results) {
            Bounds area = new Bounds { center = (pointA + (Vector3)pointB) * 0.5f, size = new Vector3(Math.Abs(pointB.x - pointA.x), Math.Abs(pointB.y - pointA.y), 0) };
            int count = 0;
            foreach(Collider2D c in Colliders()) {
                if(count < results.Length && Overlap(area, c.bounds)) {
                    results[count++] = c;
                }
            }
            return count;
        }

        static List<Collider2D> Colliders() {
            List<Collider2D> list = new List<Collider2D>();
            foreach(GameObject go in Engine.objects) {
                foreach(Component c in go.components) {
                    if(go.live && c is Collider2D col && col.enabled) {
                        list.Add(col);
                    }
                }
            }
            return list;
        }

        static bool Overlap(Bounds a, Bounds b) {
            return Math.Abs(a.center.x - b.center.x) * 2 < a.size.x + b.size.x && Math.Abs(a.center.y - b.center.y) * 2 < a.size.y + b.size.y;
        }

        /// <summary>Moves the bodies, then sends OnTriggerEnter2D to both sides of each new overlap.</summary>
        internal static void Step() {
            foreach(GameObject go in Engine.objects.ToArray()) {
                Rigidbody2D body = go.GetComponent<Rigidbody2D>();
                if(go.live && body != null) {
                    body.velocity.y += gravity * body.gravityScale * Time.fixedDeltaTime;
                    go.transform.position += (Vector3)body.velocity * Time.fixedDeltaTime;
                }
            }
            List<Collider2D> colliders = Colliders();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
            foreach(Collider2D a in colliders) {
                if(a.GetComponent<Rigidbody2D>() != null) {
                    foreach(Collider2D b in colliders) {
                        if(a.gameObject != b.gameObject && Overlap(a.bounds, b.bounds)) {
                            (Collider2D, Collider2D) pair = a.id < b.id ? (a, b) : (b, a);
                            if(now.Add(pair) && !touching.Contains(pair)) {
                                entered.Add(pair);
                            }
                        }
                    }
                }
            }
            touching = now;
            // Only OnTriggerEnter2D is sent here; Unity also sends OnTriggerStay2D for lasting
            // overlaps and OnTriggerExit2D when they end.
            foreach((Collider2D a, Collider2D b) in entered) {
                Engine.SendMessage(a.gameObject, "OnTriggerEnter2D", b);
                Engine.SendMessage(b.gameObject, "OnTriggerEnter2D", a);
            }
        }
    }
}
