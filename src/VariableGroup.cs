/*
 * Asset holding named variables, each carrying one string, float or bool value marked by a type
 * field. Setting a key creates the variable if it is missing; for an existing key it succeeds only
 * when the new value's runtime type matches the stored type. GetTypedDictionaries splits the group
 * into one dictionary per type and skips untyped entries.
 */
using System;
using System.Collections.Generic;
using AYellowpaper.SerializedCollections;
using NaughtyAttributes;
using UnityEngine;

[CreateAssetMenu(menuName = "Ibis/Variables/Group")]
public class VariableGroup : ScriptableObject
{

    public SerializedDictionary<string, Variable> Variables;

    // Give the dictionary of each variable type.
    public (Dictionary<string, float> floatVariables, Dictionary<string, string> stringVariables, Dictionary<string, bool> boolVariables) GetTypedDictionaries()
    {
        // Initialize Dictionaries
        Dictionary<string, string> stringVariables = new Dictionary<string, string>();
        Dictionary<string, float> floatVariables = new Dictionary<string, float>();
        Dictionary<string, bool> boolVariables = new Dictionary<string, bool>();

        foreach(KeyValuePair<string, Variable> entry in Variables)
        {
            switch(entry.Value.Type)
            {
                case VariableType.None :
                    break;

                case VariableType.String :
                    // TryAdd cannot collide here, since the source keys are unique and each key
                    // lands in only one typed dictionary.
                    stringVariables.TryAdd(entry.Key, entry.Value.StringValue);
                    break;

                case VariableType.Float :
                    floatVariables.TryAdd(entry.Key, entry.Value.FloatValue);
                    break;

                case VariableType.Bool :
                    boolVariables.TryAdd(entry.Key, entry.Value.BoolValue);
                    break;

            }
        }

        // The tuple order is float, string, bool, which differs from the order the locals were
        // declared in.
        return (floatVariables, stringVariables, boolVariables);
    }

    public enum VariableType
    {
        None,
        String,
        Float,
        Bool
    }

    [Serializable]
    public class Variable
    {

        /// <summary>
        /// New entries made in the inspector start as String.
        /// </summary>
        public VariableType Type = VariableType.String;


        /// <summary>
        /// The Is flags choose which value field the inspector shows, and the hidden fields keep
        /// whatever they last held.
        /// </summary>
        public bool IsString { get { return Type == VariableType.String; } }
        [AllowNesting]
        [ShowIf("IsString")]
        public string StringValue;


        public bool IsFloat { get { return Type == VariableType.Float; } }
        [AllowNesting]
        [ShowIf("IsFloat")]
        public float FloatValue;


        public bool IsBool { get { return Type == VariableType.Bool; } }
        [AllowNesting]
        [ShowIf("IsBool")]
        public bool BoolValue;


        /// <summary>
        /// Type comes from the value's runtime type before the value is stored.
        /// </summary>
        public Variable(object value)
        {

            Type = TypeToVariableType(value);
            SetValue(value);

        }

        public void SetValue(object value)
        {
            // SetValue derives Type from the value again, so on its own it can change a variable's
            // type. TrySetVariable guards against that by calling CompareType first.
            Type = TypeToVariableType(value);

            // Example: an int 3 gives None, so no field is written and the variable becomes
            // untyped.
            switch(Type)
            {
                case VariableType.String :
                    StringValue = (string)value;
                    break;

                case VariableType.Float :
                    FloatValue = (float)value;
                    break;

                case VariableType.Bool :
                    BoolValue = (bool)value;
                    break;
            }
        }

        /// <summary>
        /// Matching uses the exact runtime type, so an int or a double does not match a Float
        /// variable, and a None variable matches nothing.
        /// </summary>
        public bool CompareType(object value)
        {
            switch(Type)
            {
                case VariableType.None :
                    return false;

                case VariableType.String :
                    return value.GetType() == typeof(string);

                case VariableType.Float :
                    return value.GetType() == typeof(float);

                case VariableType.Bool :
                    return value.GetType() == typeof(bool);
            }

            return false;
        }

        /// <summary>
        /// Boxes the value that matches Type. None gives null and false.
        /// </summary>
        public bool TryGetValue(out object value)
        {
            switch(Type)
            {
                case VariableType.None :
                    value = null;
                    return false;

                case VariableType.String :
                    value = StringValue;
                    return true;

                case VariableType.Float :
                    value = FloatValue;
                    return true;

                case VariableType.Bool :
                    value = BoolValue;
                    return true;
            }

            // Reached only for a Type value outside the enum's named members.
            value = null;
            return false;
        }

    }

    /// <summary>
    /// Maps an exact runtime type to a VariableType. Any other type, such as int or double, gives
    /// None.
    /// </summary>
    public static VariableType TypeToVariableType(object value)
    {
        if (value.GetType() == typeof(string))
        {
            return VariableType.String;
        }
        else if (value.GetType() == typeof(float))
        {
            return VariableType.Float;
        }
        else if (value.GetType() == typeof(bool))
        {
            return VariableType.Bool;
        }

        return VariableType.None;
    }

    /// <summary>
    /// An existing key of a different type is left unchanged and returns false. A missing key is
    /// always added and returns true, even when the value maps to None.
    /// </summary>
    public bool TrySetVariable(string key, object value)
    {
        if (Variables.ContainsKey(key))
        {
            if (Variables[key].CompareType(value) == true)
            {
                Variables[key].SetValue(value);
                return true;
            }
            else
            {
                return false;
            }
        }

        Variables.Add(key, new Variable(value));
        return true;
    }

    /// <summary>
    /// The typed setters box their argument, so its runtime type is exactly string, float or bool,
    /// and a new key gets that type.
    /// </summary>
    public bool TrySetString(string key, string value)
    {
        return TrySetVariable(key, value);
    }

    public bool TrySetFloat(string key, float value)
    {
        return TrySetVariable(key, value);
    }

    public bool TrySetBool(string key, bool value)
    {
        return TrySetVariable(key, value);
    }

}
