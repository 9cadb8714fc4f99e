/*
 * Holds the variables of one numbered level as a table from name to value string, where a value is
 * "null", address text such as "&a", or a digit string. Each add increases count and appends to
 * keys, and fails with MaxVariableCountReachedError, setting hasVariableOverflow, once count would
 * pass Constants.MaxNodesPerLevel; SetVariable only rewrites values. The names "null" and "int"
 * are refused on the left, and "int" on the right. Every change returns an (ok, code) pair with
 * code 0 on success.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace Utilities
{
    [Serializable]
    public class Level
    {
        /* variables */

        public int level, count;
        /// <summary>
        /// Names in the order they were added; every add path appends here and increments count
        /// together.
        /// </summary>
        public List<string> keys;
        public bool hasVariableOverflow;
        public Dictionary<string, string> symbolicTable;

        /* methods */

        // constructor
        public Level(int level)
        {
            this.level = level;
            this.count = 0;
            keys = new List<string>();
            symbolicTable = new Dictionary<string, string>();
            hasVariableOverflow = false;
        }

        /* "public" variable manipulations - direct modifiers on keys, values, and respective counts */

        // read variables
        public string GetVariableValue(string variable)
        {
            // Reserved names and unknown names both read as "-1".
            if (variable == "null" || variable == "int")
                return "-1";
            if (Contains(variable))
                return symbolicTable[variable];
            return "-1";
        }

        public (bool, int) AddVariable(string variable)
        {
            // The reserved-name check comes before the capacity check, so a reserved name never
            // sets hasVariableOverflow.
            if (variable == "null" || variable == "int")
            {
                return (false, Constants.ReservedLHSVariableNameError);
            } else if (count + 1 > Constants.MaxNodesPerLevel)
            {
                hasVariableOverflow = true;
                return (false, Constants.MaxVariableCountReachedError);
            } else
            {
                count += 1;
                keys.Add(variable);
                // New variables start as "null"; Dictionary.Add throws for a name already present,
                // so duplicates must be rejected beforehand.
                symbolicTable.Add(variable, "null");
                return (true, 0);
            }
        }

        // valid args: skip
        public (bool, int) AddVariable(string variable, string value)
        {
            if (variable == "null" || variable == "int")
            {
                return (false, Constants.ReservedLHSVariableNameError);
            } else if (value == "int")
            {
                return (false, Constants.ReservedRHSVariableNameError);
            } else
            {
                if (value == "null")
                {
                    if (count + 1 > Constants.MaxNodesPerLevel)
                    {
                        hasVariableOverflow = true;
                        return (false, Constants.MaxVariableCountReachedError);
                    }
                    count += 1;
                    keys.Add(variable);
                    symbolicTable[variable] = value;
                    return (true, 0);
                }
                else if (value == Constants.InaccessibleAddressCode)
                {
                    if (count + 1 > Constants.MaxNodesPerLevel)
                    {
                        hasVariableOverflow = true;
                        return (false, Constants.MaxVariableCountReachedError);
                    }
                    return (false, Constants.TriedAccessingNullRHSValue);
                }
                else if (Regex.IsMatch(value, @"&[a-zA-Z]{1}\w*"))
                {
                    if (count + 1 > Constants.MaxNodesPerLevel)
                    {
                        hasVariableOverflow = true;
                        return (false, Constants.MaxVariableCountReachedError);
                    }
                    count += 1;
                    keys.Add(variable);
                    symbolicTable.Add(variable, value);
                    return (true, 0);
                }
                else if (Regex.IsMatch(value, @"[a-zA-Z]{1}\w*") || value == "null")
                {
                    if (count + 1 > Constants.MaxNodesPerLevel)
                    {
                        hasVariableOverflow = true;
                        return (false, Constants.MaxVariableCountReachedError);
                    }
                    count += 1;
                    keys.Add(variable);
                    symbolicTable.Add(variable, symbolicTable[value]);
                    return (true, 0);
                }
                else if (Regex.IsMatch(value, @"\d+"))
                {
                    if (count + 1 > Constants.MaxNodesPerLevel)
                    {
                        hasVariableOverflow = true;
                        return (false, Constants.MaxVariableCountReachedError);
                    }
                    count += 1;
                    keys.Add(variable);
                    symbolicTable.Add(variable, value);
                    return (true, 0);
                }
                else
                {
                    return (false, Constants.TriedAccessingNullRHSValue);
                }
            }
        }

        // valid args: skip. the variable is assumed to exist here.
        public (bool, int) SetVariable(string variable, string value)
        {
            // No capacity check here, and count and keys are left unchanged.
            if (variable == "null" || variable == "int")
            {
                return (false, Constants.ReservedLHSVariableNameError);
            }
            else if (value == "int")
                return (false, Constants.ReservedRHSVariableNameError);
            else
            {
                if (value == "null")
                {
                    symbolicTable[variable] = value;
                    return (true, 0);
                } else if (value == Constants.InaccessibleAddressCode)
                {
                    return (false, Constants.TriedAccessingNullRHSValue);
                } else if (Regex.IsMatch(value, @"[&]?[a-zA-Z]{1}\w*"))
                {
                    if (value[0] == '&')
                        symbolicTable[variable] = value;
                    else
                        symbolicTable[variable] = symbolicTable[value];
                    return (true, 0);
                } else if (Regex.IsMatch(value, @"\d+"))
                {
                    // Digit strings are stored as they are, e.g. "42".
                    symbolicTable[variable] = value;
                    return (true, 0);
                } else
                {
                    return (false, Constants.TriedAccessingNullRHSValue);
                }
            }

        }

        // check. assume correct type
        public bool Contains(string variable)
        {
            return symbolicTable.ContainsKey(variable);
        }
    }
}
