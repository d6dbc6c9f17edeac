using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Lookup of T by name: PopulateFrom fills Objects and keys each in objectDictionary by its object's name.
/// </summary>
public class NameDictionary<T>
{
    // Populate from list
    public List<T> Objects = new List<T>();

    // The actual dictionary
    private Dictionary<string, T> objectDictionary = new Dictionary<string, T>();

    public void PopulateFrom(GameObject parent)
    {
        // Replaces Objects with the components of the parent's children; the first of a name keeps it.
        Objects = parent.GetComponentsInChildren<T>().ToList();
        objectDictionary = new Dictionary<string, T>();
        foreach (T item in Objects)
        {
            objectDictionary.TryAdd((item as Component).name, item);
        }
    }

    // Method to get an object by its name
    public bool TryGetValue(string key, out T value)
    {
        // On a miss, value is default(T).
        if (objectDictionary.TryGetValue(key, out value))
        {
            return true;
        }
        return false;
    }

    // Check if object exists by name
    public bool HasKey(string key)
    {
        return objectDictionary.ContainsKey(key);
    }
}
