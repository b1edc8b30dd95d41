/*
 * Marks a method with a function name, a display name and optional argument values, held as
 * read-only properties. Several may be applied to one method.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = true)]
public sealed class ButtonAttribute : PropertyAttribute
{
    public string Function { get; private set; }
    public string Name { get; private set; }
    public object[] Parameters { get; private set; }

    public ButtonAttribute(string function, string name, params object[] parameters)
    {
        Function = function;
        Name = name;
        Parameters = parameters;
    }
}
