// Stand-in for the Unity engine: the frame loop that calls the scripts.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Runs frames of Time.deltaTime: Awake and OnEnable, then Start, for the components added since
    /// the last frame; FixedUpdate; Rigidbody2D movement; trigger messages; Update; the deferred
    /// Destroys; a requested scene load.
    /// </summary>
    public static class PlayerLoop
    {
        internal static List<Component> fresh = new List<Component>();
        internal static List<Object> destroyQueue = new List<Object>();
        private static List<Component> live = new List<Component>();
        private static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        public static void Run(float seconds)
        {
            for (int frame = (int)Math.Round(seconds / Time.deltaTime); frame > 0; frame--)
            {
                Step();
            }
        }

        public static void Step()
        {
            List<Component> born = fresh.FindAll(component => !component.destroyed);
            fresh.Clear();
            foreach (Component component in born)
            {
                live.Add(component);
                Send(component, "Awake");
                Send(component, "OnEnable");
            }
            foreach (Component component in born)
            {
                Send(component, "Start");
            }
            SendAll("FixedUpdate");
            foreach (Component component in live)
            {
                if (component is Rigidbody2D body)
                {
                    body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
                }
            }
            SendTriggers();
            SendAll("Update");
            foreach (Object obj in destroyQueue.ToArray())
            {
                DestroyNow(obj);
            }
            destroyQueue.Clear();
            SceneManager.LoadRequested();
        }

        /// <summary>
        /// A pair of overlapping colliders gets OnTriggerEnter2D on its first frame and
        /// OnTriggerStay2D after; each side is handed the other's collider.
        /// </summary>
        private static void SendTriggers()
        {
            List<BoxCollider2D> boxes = new List<BoxCollider2D>();
            foreach (Component component in live)
            {
                if (component is BoxCollider2D box)
                {
                    boxes.Add(box);
                }
            }
            HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    // Every overlapping pair gets trigger messages here; Unity sends them only
                    // when a collider is a trigger and a Rigidbody2D is involved. OnTriggerExit2D
                    // is never sent.
                    if (boxes[i].gameObject != boxes[j].gameObject && boxes[i].Overlaps(boxes[j]))
                    {
                        now.Add((boxes[i], boxes[j]));
                    }
                }
            }
            foreach ((BoxCollider2D a, BoxCollider2D b) in now)
            {
                string message = touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                SendToObject(a.gameObject, message, b);
                SendToObject(b.gameObject, message, a);
            }
            touching = now;
        }

        private static void SendToObject(GameObject target, string message, Collider2D other)
        {
            foreach (Component component in target.components.ToArray())
            {
                Send(component, message, other);
            }
        }

        private static void SendAll(string message)
        {
            foreach (Component component in live.ToArray())
            {
                Send(component, message);
            }
        }

        /// <summary>
        /// Messages are found by name, private ones too.
        /// </summary>
        private static void Send(Component component, string message, params object[] args)
        {
            MethodInfo method = component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // DoNotWrapExceptions lets a script's exception escape and end the whole frame; Unity
            // logs the exception and goes on with the other scripts.
            method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        /// <summary>
        /// A GameObject takes its components with it; OnDisable comes first.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject gameObject)
            {
                foreach (Component component in gameObject.components.ToArray())
                {
                    DestroyNow(component);
                }
                SceneManager.GetActiveScene().roots.Remove(gameObject);
            }
            else if (obj is Component component)
            {
                if (live.Remove(component))
                {
                    // OnDestroy is never sent here, unlike Unity, which calls it on destroyed
                    // scripts.
                    Send(component, "OnDisable");
                }
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }
    }
}
