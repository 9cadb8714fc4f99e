using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Utilities
{
    /// <summary>
    /// The memory the learner's code runs against: four levels, where level 0 holds ints and level
    /// L holds pointers of L '*'s. A pointer's value is "null" or the "&amp;name" of a variable one
    /// level below it.
    /// </summary>
    [Serializable]
    public class State
    {
        public List<Level> levels;
        /// <summary>
        /// The target and the value of the last store.
        /// </summary>
        public ValueTuple<string, string> transmutatedValues;
        public string log;
        public string priorityErrorMessage;

        public State()
        {
            levels = new List<Level> { new Level(0), new Level(1), new Level(2), new Level(3) };
            transmutatedValues = ("", "");
            log = "";
            priorityErrorMessage = "";
        }

        public void ResetTranscribedValues()
        {
            transmutatedValues = ("", "");
            log = "";
        }

        /// <summary>
        /// Every name on every level, level 0 first.
        /// </summary>
        public List<string> GetVariablesList()
        {
            return levels.SelectMany(level => level.symbolicTable.Keys).ToList();
        }

        /// <summary>
        /// Declares "name" with as many '*'s as its level, as in "**pp" for level 2.
        /// </summary>
        public (bool, int) AddVariable(string rawVariable)
        {
            string variable = rawVariable.TrimStart('*');
            int level = rawVariable.Length - variable.Length;
            log = $"declared '{variable}' on level {level}";
            return levels[level].AddVariable(variable);
        }

        /// <summary>
        /// Stores the value of rawValue in what rawVariable designates. Each '*' on either side
        /// follows an "&amp;name" value one level down, and the target's level must be the level of
        /// the value. Returns (ok, error code from Constants).
        /// </summary>
        public (bool, int) SetVariable(string rawVariable, string rawValue)
        {
            // LHS: k '*' on a variable of level L reach a target on level L - k.
            string target = rawVariable.TrimStart('*');
            int derefs = rawVariable.Length - target.Length;
            int targetLevel = GetLevel(target);
            if (targetLevel == -1)
                return (false, Constants.VariableDoesNotExist);
            if (derefs > targetLevel)
                return (false, Constants.InvalidLevelAccess_LHS);
            for (int i = 0; i < derefs; i++)
            {
                string address = GetValue(target);
                if (!address.StartsWith("&"))
                    return (false, Constants.LHSResultsToInaccessibleValue);
                target = address.Substring(1);
            }
            targetLevel -= derefs;

            // RHS: null, a number, "&name", or m '*' on a name (or on "(&name)", which is one '*' less).
            string value;
            if (rawValue == "int")
                return (false, Constants.ReservedRHSVariableNameError);
            if (rawValue == "null")
            {
                if (targetLevel == 0)
                    return (false, Constants.CannotAssignNullToIntVariable);
                value = "null";
            }
            else if (Regex.IsMatch(rawValue, @"^-?\d+$"))
            {
                if (targetLevel != 0)
                    return (false, Constants.InvalidLevelAccess_LHS);
                if (!int.TryParse(rawValue, out _))
                    return (false, Constants.ValueNotParseableInt);
                value = rawValue;
            }
            else if (rawValue.StartsWith("&"))
            {
                int addressedLevel = GetLevel(rawValue.Substring(1));
                if (addressedLevel == -1 || targetLevel != addressedLevel + 1)
                    return (false, Constants.InvalidLevelAccess_LHS);
                value = rawValue;
            }
            else
            {
                string source = rawValue.TrimStart('*');
                int sourceDerefs = rawValue.Length - source.Length;
                if (source.StartsWith("(&"))
                {
                    source = source.Substring(2, source.Length - 3);
                    sourceDerefs--;
                }
                int sourceLevel = GetLevel(source);
                if (sourceLevel == -1)
                    return (false, Constants.InvalidLevelAccess_LHS);
                if (sourceDerefs > sourceLevel)
                    return (false, Constants.InvalidLevelAccess_RHS);
                if (targetLevel != sourceLevel - sourceDerefs)
                    return (false, Constants.InvalidLevelAccess_LHS);
                value = GetValue(source);
                for (int i = 0; i < sourceDerefs && value != Constants.InaccessibleAddressCode; i++)
                {
                    value = value.StartsWith("&") ? GetValue(value.Substring(1)) : Constants.InaccessibleAddressCode;
                }
            }

            transmutatedValues = (target, value);
            log = $"resolved '{rawVariable}' to '{target}' on level {targetLevel} and '{rawValue}' to '{value}'";
            return levels[targetLevel].SetVariable(target, value);
        }

        /// <summary>
        /// The level that holds the name, or -1.
        /// </summary>
        private int GetLevel(string variable)
        {
            Level holder = levels.FirstOrDefault(level => level.Contains(variable));
            return holder == null ? -1 : holder.level;
        }

        private string GetValue(string variable)
        {
            return levels[GetLevel(variable)].GetVariableValue(variable);
        }
    }
}
