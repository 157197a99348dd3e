// Shared set-up for the UI tests: serialized fields set as the inspector does, UI objects, and waiting on a task.
using System;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

public static class UiHelpers
{
    public static T Set<T>(this T target, string field, object value)
    {
        Example.SceneKit.Set(target, field, value);
        return target;
    }

    public static T Ui<T>(string name, Component parent = null) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }

    public static Gradient Gradient(Color from, Color to) => new Gradient
    {
        colorKeys = new[] { new GradientColorKey(from, 0f), new GradientColorKey(to, 1f) },
    };

    // Task.Delay polling waits real time; frames run with a millisecond between them until the task ends.
    public static bool Await(Task task, int maxFrames = 300)
    {
        for (int i = 0; i < maxFrames && !task.IsCompleted; i++) { Engine.Frame(); Thread.Sleep(1); }
        return task.IsCompleted;
    }
}
