// Stand-in for the Unity engine (not the engine): the frame loop, the one part that is the stand-in's own.
// Step runs one frame: Awake/OnEnable/Start, Update, due coroutines and Invokes, then contacts.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Body;
            public string Method;
            public double Due;
        }
        internal static double Now; // scaled time, kept in double so that long runs stay exact
        internal static List<Routine> Routines = new List<Routine>();
        internal static List<Object> Doomed = new List<Object>();
        static HashSet<(Collider, Collider)> Touching = new HashSet<(Collider, Collider)>();

        public static void Step(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            List<MonoBehaviour> live = Live();
            foreach (MonoBehaviour b in live.Where(b => !b.awoken))
                if (b && b.gameObject.activeInHierarchy)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                    if (b.enabled) Call(b, "OnEnable");
                }
            foreach (MonoBehaviour b in live.Where(b => !b.started && b.enabled))
                if (b && b.gameObject.activeInHierarchy) { b.started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in Live().Where(b => b.started))
                if (b && b.enabled && b.gameObject.activeInHierarchy) Call(b, "Update");

            Now += Time.deltaTime;
            foreach (Routine r in Routines.ToList())
                if (Routines.Contains(r) && r.Due <= Now + 1e-4 && r.Owner) Advance(r);
            Contacts();

            foreach (Object o in Doomed.ToList()) if (o is GameObject g) Remove(g);
            Doomed.Clear();
        }

        // A prefab is an asset: out of the scene, so Find, tags and the frame loop don't see it.
        public static void Asset(GameObject prefab)
        {
            foreach (GameObject g in prefab.Tree()) GameObject.Scene.Remove(g);
        }

        static List<MonoBehaviour> Live() => GameObject.Scene.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        internal static void Call(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo m = null;
            for (System.Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
            if (m == null) return;
            try
            {
                object[] a = args.Select((v, i) => System.Convert.ChangeType(v, m.GetParameters()[i].ParameterType)).ToArray();
                if (m.Invoke(b, a) is IEnumerator e) b.StartCoroutine(e);
            }
            catch (TargetInvocationException x) { System.Console.WriteLine("Exception in " + b.GetType().Name + "." + name + ": " + x.InnerException.Message); }
        }

        internal static void Advance(Routine r)
        {
            if (r.Method != null)
            {
                Routines.Remove(r);
                Call(r.Owner, r.Method);
            }
            else if (!r.Body.MoveNext()) Routines.Remove(r);
            else r.Due = Now + (r.Body.Current is WaitForSeconds w ? w.seconds : 0);
        }

        // Two enabled colliders touch when no farther apart than the sum of their radii;
        // OnCollisionEnter goes to both once, again only after they parted.
        static void Contacts()
        {
            List<Collider> cols = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (a.gameObject == b.gameObject || Vector3.Distance(a.transform.position, b.transform.position) > a.Radius + b.Radius) continue;
                    now.Add((a, b));
                    if (Touching.Contains((a, b))) continue;
                    // Contact here is by distance alone, with no Rigidbody, and reaches every
                    // script on both objects; Unity sends OnCollisionEnter only from its physics,
                    // which needs a Rigidbody on one side.
                    Touch(a.gameObject, b.gameObject);
                    Touch(b.gameObject, a.gameObject);
                }
            Touching = now;
        }
        static void Touch(GameObject g, GameObject other)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                Call(b, "OnCollisionEnter", new Collision { gameObject = other });
        }
        internal static List<Collider> Colliders() => GameObject.Scene.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();

        static void Remove(GameObject g)
        {
            g.transform.SetParent(null);
            foreach (GameObject o in g.Tree().ToList())
            {
                // Objects and their components are only marked and dropped from the scene; no
                // OnDisable or OnDestroy runs here, though Unity calls them.
                o.destroyed = o.transform.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
                GameObject.Scene.Remove(o);
            }
            Routines.RemoveAll(r => !r.Owner);
        }

        // Unloading the scene destroys all of its objects at once.
        internal static void Unload()
        {
            foreach (GameObject g in GameObject.Scene.ToList()) if (!g.destroyed) Remove(g);
            Routines.Clear();
            Doomed.Clear();
            Touching.Clear();
        }
    }
}
