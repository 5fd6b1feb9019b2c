// Stand-in for the ad service, the analytics service and the cakeslice outline image effect: ads are always ready and only printed, events are printed, and the effect is its enabled flag.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool IsReady() => true;
        public static void Show() => Console.WriteLine("Advertisement shown");
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) =>
            Console.WriteLine($"Analytics event {customEventName}: {string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value))}");
    }
}

namespace cakeslice
{
    public class OutlineEffect : MonoBehaviour { }
}
