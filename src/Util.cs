/*
 * Fills objects from loosely typed data. toObject matches dictionary keys to the target's public
 * property and field names, and convertObject turns each value into the member's type.
 * convertObject calls back into toObject for nested dictionaries and for dictionary elements of
 * arrays. A conversion failure is logged per member, and the rest of the object is still filled.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class Util
{
    public static object convertObject(object value, Type t)
    {
        // Returns value unchanged when its runtime type already equals t; a null value fails here
        // at GetType.
        Type vt = value.GetType();

        if (t.Equals(vt))
        {
            return value;
        }
        else
        {
            if (t.IsEnum)
            {
                if (value is string)
                {
                    // Strings are parsed by member name ignoring case, so "red" matches a member
                    // Red. Other values go through Enum.ToObject as the underlying number.
                    value = Enum.Parse(t, value as string, true);
                }
                else
                {
                    value = Enum.ToObject(t, value);
                }
            }
            else if (value is Dictionary<string, object>)
            {
                // t needs a public parameterless constructor, and the new instance is then filled
                // from the dictionary.
                object newValue = Activator.CreateInstance(t);
                value = toObject(newValue, value as Dictionary<string, object>);
            }
            else if (value is List<object>)
            {
                if (!t.IsArray) throw new InvalidCastException();

                List<object> vList = value as List<object>;
                // An empty list yields null rather than an empty array.
                if (vList == null || vList.Count == 0) value = null;
                else
                {
                    value = Activator.CreateInstance(t, vList.Count);
                    Type et = t.GetElementType();
                    // For element classes other than string, dictionaries become new element
                    // instances first. Any other item passes through unchanged to the loop below.
                    if (et.IsClass && !et.Equals(typeof(string)))
                    {//是類別 但 不是字串 要用LIST來解析
                        List<object> nList = new List<object>();
                        foreach (object o in vList)
                        {
                            if (o is Dictionary<string, object>)
                            {
                                object newo = Activator.CreateInstance(et);
                                nList.Add(toObject(newo, o as Dictionary<string, object>));
                            }
                            else
                            {
                                nList.Add(o);
                            }
                        }
                        vList = nList;
                    }

                    // Each item is stored as is when its type matches, and otherwise goes through
                    // Convert.ChangeType, so [1, "2"] into int[] gives {1, 2}. A null item becomes
                    // an empty string in string arrays and null in any other array.
                    for (int i = 0; i < vList.Count; i++)
                    {
                        object lvalue = null;
                        // The finally writes the slot even when a conversion throws, storing null
                        // there before the exception leaves convertObject.
                        try
                        {

                            object vl = vList[i];
                            if (vl == null)
                            {

                                if (et == typeof(string))
                                {
                                    lvalue = string.Empty;
                                }
                                else
                                {
                                    lvalue = null;
                                }
                            }
                            else
                            {
                                Type vlt = vl.GetType();
                                if (et.Equals(vlt))
                                {

                                    lvalue = vl;
                                }
                                else
                                {
                                    lvalue = Convert.ChangeType(vl, et);
                                }
                            }
                        }
                        finally
                        {
                            (value as Array).SetValue(lvalue, i);
                        }
                    }
                }
            }
            else
            {
                // Any other value, such as a long bound for an int or a string bound for a float,
                // goes through Convert.ChangeType, which throws when no conversion exists.
                value = Convert.ChangeType(value, t);
            }
            return value;
        }
    }

    /// <summary>
    /// Writes the matching members into target in place and returns it, or returns null when dict
    /// is null. Keys are looked up by exact member name through the dictionary's own comparer.
    /// </summary>
    public static T toObject<T>(T target, Dictionary<string, object> dict) where T : class
    {
        if (dict == null)
        {
            return null;
        }
        Type type = target.GetType();

        PropertyInfo[] pinfoArray = type.GetProperties();
        foreach (PropertyInfo pinfo in pinfoArray)
        {
            string pname = pinfo.Name;
            object value;
            if (dict.TryGetValue(pname, out value))
            {
                try
                {
                    value = convertObject(value, pinfo.PropertyType);
                    // A read-only property, or a null value that reaches convertObject, throws;
                    // the catch logs it and moves on to the next member.
                    pinfo.SetValue(target, value, null);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        FieldInfo[] finfoArray = type.GetFields();
        foreach (FieldInfo finfo in finfoArray)
        {
            string fname = finfo.Name;
            object value;
            if (dict.TryGetValue(fname, out value))
            {
                try
                {
                    // A null field value is skipped, so the field keeps its current value, unlike
                    // a property, where null is logged as an error.
                    if (value == null)
                    { continue; }
                    value = convertObject(value, finfo.FieldType);
                    finfo.SetValue(target, value);
                }
                catch (Exception e)
                {
                    // Logs the target type, raw value, field name and field type to help locate a
                    // bad key.
                    Debug.LogError(typeof(T));
                    Debug.LogError(value);
                    Debug.LogError(finfo.Name);
                    Debug.LogError(finfo.FieldType);

                    Debug.LogError(fname + " : " + e);
                    Debug.LogError(e.StackTrace);
                }
            }
        }
        return target;
    }

    /// <summary>
    /// Twin of the generic form, used by convertObject for nested objects and array elements whose
    /// type is known only at run time; apart from its logging, it fills members the same way.
    /// </summary>
    public static object toObject(object target, Dictionary<string, object> dict)
    {
        if (dict == null)
        {
            return null;
        }
        Type type = target.GetType();

        PropertyInfo[] pinfoArray = type.GetProperties();
        foreach (PropertyInfo pinfo in pinfoArray)
        {
            string pname = pinfo.Name;
            object value;
            if (dict.TryGetValue(pname, out value))
            {
                try
                {
                    value = convertObject(value, pinfo.PropertyType);
                    pinfo.SetValue(target, value, null);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        FieldInfo[] finfoArray = type.GetFields();
        foreach (FieldInfo finfo in finfoArray)
        {
            string fname = finfo.Name;
            object value;
            if (dict.TryGetValue(fname, out value))
            {
                try
                {
                    if (value == null)
                    {
                        Debug.Log(null);
                        continue;
                    }
                    value = convertObject(value, finfo.FieldType);
                    finfo.SetValue(target, value);
                }
                catch (Exception e)
                {
                    Debug.LogError(fname + " : " + e);
                    Debug.LogError(e.StackTrace);
                }
            }
        }
        return target;
    }
}
