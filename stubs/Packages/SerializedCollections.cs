// Replacement for the AYellowpaper.SerializedCollections package (outside code that can't be had
// here): SerializedDictionary is a serializable Dictionary.
using System;
using System.Collections.Generic;

namespace AYellowpaper.SerializedCollections
{
    [Serializable]
    public class SerializedDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }
}
