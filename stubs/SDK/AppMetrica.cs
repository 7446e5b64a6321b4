// Stand-in for the AppMetrica analytics SDK: each event is recorded in Events and logged, nothing is sent.
using System.Collections.Generic;
using UnityEngine;

public class AppMetrica
{
    public static AppMetrica Instance { get; } = new AppMetrica();

    public readonly List<string> Events = new List<string>();

    public void ReportEvent(string message)
    {
        Events.Add(message);
        Debug.Log("AppMetrica: " + message);
    }
}
