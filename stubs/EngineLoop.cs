// Stand-in for the Unity engine's player loop: the engine's part of running a scene. It calls the
// scripts' messages by name, as the engine does (private methods too): Awake and OnEnable when a
// component is added to an active object, Start before its first step, then FixedUpdate, Update
// and the coroutines each step, with a clock for WaitForSeconds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace EngineStandIn
{
    public static class EngineLoop
    {
        private class Routine { public MonoBehaviour owner; public IEnumerator body; public double resumeAt; }

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<Routine> routines = new List<Routine>();

        /// <summary>Seconds of scene time since the scene was loaded.</summary>
        public static double Clock { get; private set; }

        /// <summary>Unloads every object and routine and sets the clock back to zero.</summary>
        public static void LoadEmptyScene()
        {
            Objects.Clear();
            routines.Clear();
            Clock = 0;
        }

        /// <summary>Advances the clock by dt and runs one frame: Start, FixedUpdate, Update, coroutines.</summary>
        public static void Step(float dt)
        {
            Clock += dt;
            foreach (var b in Live().Where(b => !b.started).ToList())
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in Live().ToList()) Call(b, "FixedUpdate");
            foreach (var b in Live().ToList()) Call(b, "Update");
            foreach (var r in routines.ToList())
                if (r.owner && r.owner.gameObject.activeInHierarchy && Clock + 1e-6 >= r.resumeAt) Advance(r);
        }

        private static IEnumerable<MonoBehaviour> Live() =>
            Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b && b.enabled);

        internal static void Attach(GameObject target, Component component)
        {
            component.gameObject = target;
            target.components.Add(component);
            if (target.activeInHierarchy && component is MonoBehaviour b) Wake(b);
        }

        private static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b && b.enabled) Call(b, "OnEnable");
        }

        internal static void ActivationChanged(GameObject root)
        {
            foreach (var b in root.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (b.gameObject.activeInHierarchy) Wake(b);
                else if (b.enabled) Call(b, "OnDisable");
            }
        }

        /// <summary>Copies an object and its children, component by component, under the given parent.</summary>
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name);
            copy.SetActive(original.activeSelf);
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (var component in original.components.Where(c => !(c is Transform)))
            {
                var c = component.CloneTo(copy);
                if (c is MonoBehaviour b) b.awoken = b.started = false;
                Attach(copy, c);
            }
            foreach (var child in original.transform.children.ToList()) Clone(child.gameObject, copy.transform);
            return copy;
        }

        /// <summary>The scripts destroy components only: the component leaves its object.</summary>
        internal static void Destroy(UnityEngine.Object obj)
        {
            if (obj is Component c) c.gameObject.components.Remove(c);
            obj.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Advance(routine);
            return new Coroutine();
        }

        private static void Advance(Routine r)
        {
            if (!r.body.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.resumeAt = r.body.Current is WaitForSeconds wait ? Clock + wait.seconds : Clock;
        }

        /// <summary>Calls a method by name that takes the given arguments; false when there is none.</summary>
        internal static bool Call(MonoBehaviour target, string methodName, params object[] args)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                foreach (var m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var p = m.GetParameters();
                    if (m.Name != methodName || p.Length != args.Length) continue;
                    if (p.Where((q, i) => args[i] != null && !q.ParameterType.IsInstanceOfType(args[i])).Any()) continue;
                    try { m.Invoke(target, args); }
                    catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                    return true;
                }
            }
            return false;
        }
    }
}
