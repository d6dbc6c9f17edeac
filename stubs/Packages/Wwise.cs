// Stand-in for Audiokinetic Wwise's Unity integration (global AkEvent and AkUnitySoundEngine):
// RTPC values are kept per object so the host can read them back; nothing is heard.
using System.Collections.Generic;
using UnityEngine;

public class AkEvent : MonoBehaviour
{
}

public static class AkUnitySoundEngine
{
    static readonly Dictionary<(string, GameObject), float> values = new Dictionary<(string, GameObject), float>();

    public static void SetRTPCValue(string name, float value, GameObject gameObject) => values[(name, gameObject)] = value;

    public static float GetRTPCValue(string name, GameObject gameObject) => values.TryGetValue((name, gameObject), out var value) ? value : 0f;

    internal static void Reset() => values.Clear();
}
