/*
 * Shared helpers for the variable types. It holds enums for comparison, arithmetic, binding and
 * call modes, with display-name arrays indexed by enum value. It also has reflection helpers that
 * find a variable's data type or the concrete subclasses of a base across every loaded assembly.
 * Last, it parses vector strings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
    public static class ScriptableVarUtils
    {
        public enum CompareOption { GREATER, GREATER_EQUAL, EQUAL, LESS_EQUAL, LESS }

        public enum ArithmeticOperation { ADD, SUBTRACT, MULTIPLY, DIVIDE, MODULO }

        public enum AutoBindingMode { AWAKE_DESTROY, ENABLE_DISABLE }

        /// <summary>
        /// ON_BIND_AND_ON_ENABLE is the last member, so its display name is the last entry of
        /// CallModeNames.
        /// </summary>
        public enum CallMode { NEVER, ON_BIND, ON_ENABLE, ON_DISABLE, ON_BIND_AND_ON_ENABLE }

        /// <summary>
        /// Each names array is indexed by the enum's int value, so its order must match the enum's
        /// declaration order. An enum member without a matching name makes the lookup throw
        /// IndexOutOfRangeException.
        /// </summary>
        public static readonly string[] CompareOptionNames = { ">", ">=", "==", "<=", "<" };

        public static readonly string[] ArithmeticOperationNames = { "+", "-", "×", "÷", "%" };

        public static readonly string[] BindingModeNames = { "Awake - Destroy", "Enable - Disable" };

        public static readonly string[] CallModeNames = { "Never", "On Bind", "On Enable", "On Disable", "On Bind And On Enabled" };

        public static string CompareOptionToString(CompareOption compareOption)
            => CompareOptionNames[(int)compareOption];

        public static GUIContent CompareOptionToGuiContent(CompareOption compareOption)
            => new GUIContent(CompareOptionToString(compareOption));

        public static string ArithmeticOperationToString(ArithmeticOperation arithmeticOperation)
            => ArithmeticOperationNames[(int)arithmeticOperation];

        public static GUIContent ArithmeticOperationToGuiContent(ArithmeticOperation arithmeticOperation)
            => new GUIContent(ArithmeticOperationToString(arithmeticOperation));

        /// <summary>
        /// Returns the asset name after the first underscore, or the whole name when it has none.
        /// For example, "Int_Health" gives "Health" and "A_B_C" gives "B_C".
        /// </summary>
        public static string GetVarName(ScriptableBase var)
        {
            if (var == null)
                return "Var not set";

            var underscorePosition = var.name.IndexOf('_');
            return underscorePosition >= 0 ? var.name.Substring(underscorePosition + 1) : var.name;
        }

        /// <summary>
        /// Walks up the base types to the first generic one and returns its first type argument; a
        /// class deriving from ScriptableVar&lt;int&gt; gives int. It returns null for a null asset
        /// or when no base type is generic.
        /// </summary>
        public static Type GetDataType(ScriptableBase scriptableBase)
        {
            if (scriptableBase == null)
                return null;

            var type = scriptableBase.GetType();

            while (!type.IsGenericType)
            {
                type = type.BaseType;

                if (type == null)
                    return null;
            }

            var genericArguments = type.GetGenericArguments();

            if (genericArguments.Length != 0)
            {
                type = genericArguments[0];
            } else
            {
                return null;
            }

            return type;
        }

        /// <summary>
        /// Scans every type in every loaded assembly, so its cost grows with the number of loaded
        /// types. A non-abstract type derived from genericType is kept only if its ancestor
        /// deriving directly from genericType has exactly the type arguments t1 and t2. For
        /// example, given G&lt;X, Y&gt; : B and F : G&lt;int, float&gt;, calling with (B, int,
        /// float) returns F.
        /// </summary>
        public static List<Type> GetSubclasses(Type genericType, Type t1, Type t2)
        {
            var list = new List<Type>();

            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (var type in assembly.GetTypes())
                {
                    if (type.IsAbstract || !type.IsSubclassOf(genericType))
                        continue;

                    var currentType = type;

                    while (currentType != null && currentType.BaseType != genericType)
                        currentType = currentType.BaseType;

                    if (currentType == null)
                        continue;

                    var genericTypes = currentType.GetGenericArguments();

                    if (genericTypes.Length != 2)
                        continue;

                    if (genericTypes[0] == t1 && genericTypes[1] == t2)
                        list.Add(type);
                }
            }

            return list;
        }

        /// <summary>
        /// The same search for a single type argument: the direct child of genericType must have
        /// exactly one argument, equal to t1.
        /// </summary>
        public static List<Type> GetSubclasses(Type genericType, Type t1)
        {
            var list = new List<Type>();

            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (var type in assembly.GetTypes())
                {
                    if (type.IsAbstract || !type.IsSubclassOf(genericType))
                        continue;

                    var currentType = type;

                    while (currentType != null && currentType.BaseType != genericType)
                        currentType = currentType.BaseType;

                    if (currentType == null)
                        continue;

                    var genericTypes = currentType.GetGenericArguments();

                    if (genericTypes.Length != 1)
                        continue;

                    if (genericTypes[0] == t1)
                        list.Add(type);
                }
            }

            return list;
        }

        /// <summary>
        /// Returns every non-abstract type derived from genericType, with no check on type
        /// arguments.
        /// </summary>
        public static List<Type> GetSubclasses(Type genericType)
        {
            var list = new List<Type>();

            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (var type in assembly.GetTypes())
                {
                    if (type.IsAbstract || !type.IsSubclassOf(genericType))
                        continue;

                    var currentType = type;

                    while (currentType != null && currentType.BaseType != genericType)
                        currentType = currentType.BaseType;

                    if (currentType == null)
                        continue;

                    list.Add(type);
                }
            }

            return list;
        }

        /// <summary>
        /// Expects "(x,y)": the first and last characters are dropped and the rest split on commas.
        /// The numbers are parsed with the invariant culture, as Vector ToString writes them.
        /// </summary>
        public static Vector2 ParseVector2(string value)
        {
            var split = value.Substring(1, value.Length - 2).Split(','); //remove () and split
            return new Vector2(float.Parse(split[0], CultureInfo.InvariantCulture), float.Parse(split[1], CultureInfo.InvariantCulture));
        }

        public static Vector3 ParseVector3(string value)
        {
            // Reads the same format as ParseVector2 with three parts. Unity's "(1.50, 2.00,
            // -3.00)" splits into "1.50", " 2.00" and " -3.00", and float.Parse accepts the
            // leading spaces. Fewer than three parts throws IndexOutOfRangeException.
            var split = value.Substring(1, value.Length - 2).Split(','); //remove () and split
            return new Vector3(float.Parse(split[0], CultureInfo.InvariantCulture), float.Parse(split[1], CultureInfo.InvariantCulture), float.Parse(split[2], CultureInfo.InvariantCulture));
        }
    }
}
