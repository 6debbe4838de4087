// Stands in for Unity's engine: the keys and the mouse as the host gives them each step, the time step and the log.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public enum KeyCode { W, A, S, D, E, P, R, LeftShift, LeftControl }

// Down and up compare this step's keys with the last step's.
public static class Input
{
    internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
    internal static Vector2 mouse;

    public static bool GetKey(KeyCode key) => held.Contains(key);
    public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
    public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && before.Contains(key);

    public static float GetAxis(string axisName) => axisName switch
    {
        "Horizontal" => Axis(KeyCode.A, KeyCode.D),
        "Vertical" => Axis(KeyCode.S, KeyCode.W),
        "Mouse X" => mouse.x,
        "Mouse Y" => mouse.y,
        _ => throw new ArgumentException("Input Axis " + axisName + " is not set up")
    };

    /// <summary>
    /// Keys give -1, 0 or 1 at once; Unity smooths keyboard axes.
    /// </summary>
    static float Axis(KeyCode negative, KeyCode positive) => (GetKey(positive) ? 1 : 0) - (GetKey(negative) ? 1 : 0);
}

// Unity's fixed step.
public static class Time
{
    public static float deltaTime => 0.02f;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}
