// Stand-in for the Unity engine, not the engine: plain physics with gravity and axis-aligned boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        internal Vector3? target;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        /// <summary>
        /// Applied at the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position)
        {
            target = position;
        }
    }

    /// <summary>
    /// An axis-aligned box of this size, centred on the transform.
    /// </summary>
    public class BoxCollider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Collision
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        const float TouchGap = 0.001f;
        internal static HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();

        /// <summary>
        /// Moves every Rigidbody, pushes it out of colliders that have none (it stops there), then
        /// sends OnCollisionEnter to both objects of each pair that starts to touch, the older first.
        /// </summary>
        internal static void Step()
        {
            var boxes = new List<BoxCollider>();
            var still = new HashSet<BoxCollider>();
            foreach (GameObject obj in Engine.scene)
            {
                Rigidbody body = obj.GetComponent<Rigidbody>();
                if (body != null)
                {
                    body.velocity = body.velocity + gravity * Time.deltaTime;
                    body.position = (body.target ?? body.position) + body.velocity * Time.deltaTime;
                    body.target = null;
                }
                BoxCollider box = obj.GetComponent<BoxCollider>();
                if (box == null) continue;
                boxes.Add(box);
                if (body == null) still.Add(box);
            }

            foreach (BoxCollider box in boxes)
            {
                if (still.Contains(box)) continue;
                foreach (BoxCollider wall in still) PushOut(box.GetComponent<Rigidbody>(), box, wall);
            }

            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider first = boxes[i], second = boxes[j];
                    if (still.Contains(first) && still.Contains(second)) continue;
                    Vector3 gap = Gap(first, second);
                    if (gap.x > TouchGap || gap.y > TouchGap || gap.z > TouchGap)
                        contacts.Remove((first, second));
                    else if (contacts.Add((first, second)))
                    {
                        Tell(first, second);
                        Tell(second, first);
                    }
                }
        }

        /// <summary>
        /// The space between two boxes on each axis; negative where they overlap.
        /// </summary>
        static Vector3 Gap(BoxCollider a, BoxCollider b)
        {
            Vector3 apart = a.transform.position - b.transform.position;
            return new Vector3(
                Math.Abs(apart.x) - (a.size.x + b.size.x) / 2,
                Math.Abs(apart.y) - (a.size.y + b.size.y) / 2,
                Math.Abs(apart.z) - (a.size.z + b.size.z) / 2);
        }

        /// <summary>
        /// Out the shortest way, with no bounce and no slide.
        /// </summary>
        static void PushOut(Rigidbody body, BoxCollider box, BoxCollider wall)
        {
            Vector3 gap = Gap(box, wall);
            if (gap.x >= 0 || gap.y >= 0 || gap.z >= 0) return;
            Vector3 apart = box.transform.position - wall.transform.position;
            if (gap.x > gap.y && gap.x > gap.z) body.position = body.position + new Vector3(-gap.x * Mathf.Sign(apart.x), 0, 0);
            else if (gap.y > gap.z) body.position = body.position + new Vector3(0, -gap.y * Mathf.Sign(apart.y), 0);
            else body.position = body.position + new Vector3(0, 0, -gap.z * Mathf.Sign(apart.z));
            body.velocity = new Vector3(0, 0, 0);
        }

        static void Tell(BoxCollider self, BoxCollider other)
        {
            var collision = new Collision { gameObject = other.gameObject };
            foreach (Component part in self.gameObject.components.ToArray())
                if (part is MonoBehaviour) Engine.Send(part, "OnCollisionEnter", collision);
        }
    }
}
