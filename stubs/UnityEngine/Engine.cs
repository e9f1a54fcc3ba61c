// Stand-in for the Unity engine (not Unity): the player loop, the stand-in's own calls for hosts.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Runs frames of 1/60 s of game time, without sleeping, each at the time it starts: Starts, Updates, coroutines, end-of-frame
    /// coroutines, pending Destroys, then a pending scene load.
    /// </summary>
    public static class Engine
    {
        internal class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator body;
            internal bool dead, endOfFrame;
            internal int resumeFrame;
            internal double resumeTime;

            internal void Step()
            {
                if (dead || !body.MoveNext())
                {
                    dead = true;
                    return;
                }
                endOfFrame = body.Current is WaitForEndOfFrame;
                // Any other yielded value, a nested IEnumerator among them, resumes the routine
                // next frame here; Unity runs a yielded IEnumerator as a nested coroutine and
                // waits for it to end.
                resumeFrame = frame + 1;
                resumeTime = body.Current is WaitForSeconds wait ? time + wait.seconds : 0;
            }
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<(GameObject go, double time)> destroys = new List<(GameObject, double)>();
        internal static double time;
        internal static int frame;

        /// <summary>Empties the scene and every engine state, as a new launch with no saved data.</summary>
        public static void Reset()
        {
            objects.Clear();
            routines.Clear();
            destroys.Clear();
            time = 0;
            frame = 0;
            PlayerPrefs.DeleteAll();
            SceneManager.Reset();
            Debug.messages.Clear();
            Input.keys.Clear();
            QualitySettings.SetQualityLevel(0, true);
            EventSystem.current.currentSelectedGameObject = null;
            Advertisement.testReady = true;
            Advertisement.testResult = ShowResult.Finished;
        }

        public static void Frame()
        {
            frame++;
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            // Only Start and Update run each frame in this stub; Unity also calls FixedUpdate and
            // LateUpdate.
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started))
            {
                behaviour.Call("Update");
            }
            foreach (Routine routine in routines.Where(r => !r.endOfFrame && r.resumeFrame <= frame && time >= r.resumeTime - 1e-6).ToList())
            {
                routine.Step();
            }
            foreach (Routine routine in routines.Where(r => r.endOfFrame).ToList())
            {
                routine.Step();
            }
            routines.RemoveAll(r => r.dead);
            Input.keys.Clear();
            foreach (var pending in destroys.Where(d => d.time <= time + 1e-6).ToList())
            {
                destroys.Remove(pending);
                DestroyNow(pending.go);
            }
            if (SceneManager.pending != null)
            {
                foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.keep && !o.prefab).ToList())
                {
                    DestroyNow(go);
                }
                SceneManager.Loaded();
            }
            time += 1.0 / 60;
        }

        /// <summary>Runs frames for that many seconds of game time.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < System.Math.Round(seconds * 60); i++)
            {
                Frame();
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.Components.OfType<MonoBehaviour>())
                .Where(b => b.awoken && b.enabled).ToList();
        }

        /// <summary>Awake for the behaviours of an object and its children that are first active in the scene.</summary>
        internal static void Awaken(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in go.Components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                behaviour.awoken = true;
                behaviour.Call("Awake");
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                Awaken(child.gameObject);
            }
        }

        /// <summary>A behaviour's coroutines stop when its object is no longer active in the scene.</summary>
        internal static void StopInactive()
        {
            foreach (Routine routine in routines.Where(r => !r.owner.gameObject.activeInHierarchy))
            {
                routine.dead = true;
            }
        }

        /// <summary>
        /// No OnDestroy is called here, whereas Unity calls it on each awoken behaviour of the
        /// object and its children.
        /// </summary>
        internal static void DestroyNow(GameObject go)
        {
            go.transform.parent?.children.Remove(go.transform);
            MarkDestroyed(go);
            StopInactive();
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public static class Time
    {
        /// <summary>
        /// A fixed 1/60 here, matching the stub's frame step; in Unity it is the measured length of
        /// the last frame.
        /// </summary>
        public static float deltaTime => 1f / 60f;

        public static float time => (float)Engine.time;
    }
}
