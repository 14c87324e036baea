/*
 * Keeps one WaitForSeconds per duration in a static dictionary, so every coroutine waiting the
 * same number of seconds is handed the same object.
 */
using System.Collections.Generic;
using UnityEngine;

public static class MathUtils
{
    static readonly Dictionary<float, WaitForSeconds> waits = new Dictionary<float, WaitForSeconds>();

    /// <summary>
    /// One shared WaitForSeconds per duration.
    /// </summary>
    public static WaitForSeconds GetWaitForSeconds(float seconds)
    {
        WaitForSeconds wait;
        if (!waits.TryGetValue(seconds, out wait))
        {
            wait = new WaitForSeconds(seconds);
            waits[seconds] = wait;
        }
        return wait;
    }
}
