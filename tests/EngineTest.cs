using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean engine, device and game: every static of theirs is set back to
/// what it held before the first test, collections copied afresh.
/// </summary>
public abstract class EngineTest
{
    protected EngineTest()
    {
        if (s_initial == null)
        {
            s_initial = new Dictionary<FieldInfo, object>();
            Type[] types = typeof(Engine).Assembly.GetTypes().Concat(typeof(BootScene).Assembly.GetTypes())
                .Append(typeof(IndexedMonoBehaviour<TrackObstacle>)).Where(t => !t.ContainsGenericParameters).ToArray();
            foreach (Type type in types)
            {
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsLiteral && !field.IsInitOnly)
                    {
                        s_initial[field] = field.GetValue(null);
                    }
                }
            }
        }

        foreach (KeyValuePair<FieldInfo, object> initial in s_initial)
        {
            object value = initial.Value;
            if (value is Array)
            {
                value = ((Array)value).Clone();
            }
            else if (value is ICollection)
            {
                value = Activator.CreateInstance(value.GetType(), value);
            }

            initial.Key.SetValue(null, value);
        }
    }

    protected static T Create<T>() where T : Component
    {
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }

    /// <summary>
    /// As the engine loads a scene: the fields are set before the object wakes.
    /// </summary>
    protected static T Build<T>(Action<T> _setup) where T : Component
    {
        GameObject gameObject = new GameObject(typeof(T).Name);
        gameObject.SetActiveRecursively(false);
        T component = gameObject.AddComponent<T>();
        _setup(component);
        gameObject.SetActiveRecursively(true);
        return component;
    }

    /// <summary>
    /// Clicks the _index-th control drawn with this text, and runs the frame that answers it.
    /// </summary>
    protected static void Click(string _text, int _index = 0)
    {
        Engine.Click(Engine.s_drawn.Where(d => d.m_text == _text).ElementAt(_index).m_rect.center);
        Engine.Frame();
    }

    protected static List<string> Events()
    {
        return Android.FlurryAgent.s_sessions.SelectMany(s => s.m_events).ToList();
    }

    private static Dictionary<FieldInfo, object> s_initial;
}
