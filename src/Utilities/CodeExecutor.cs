/*
 * Runs lines of pointer-style code (names with '*', '&' and numbered levels) one at a time against
 * a live State and records what each line did. ExecuteString strips whitespace and semicolons,
 * splits the line on '=', and by operationType either skips it, declares a variable, assigns one,
 * or declares and then assigns; the actual work goes to State.AddVariable and State.SetVariable.
 * Every path through ExecuteString calls UpdateStateStack once, which diffs the live state against
 * the last snapshot and appends to changeList, changedList_details, operationList and stateList,
 * so these stay index-aligned with codesList. success, notification, errorCode, tokens and log
 * then describe the most recent line.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;

namespace Utilities
{
    public class CodeExecutor
    {
        /* variables */

        public bool success;
        /// <summary>
        /// Human-readable result of the last line, set together with success by
        /// SetSuccessAndNotification.
        /// </summary>
        public string notification;
        /// <summary>
        /// Debug log of the current line only; ExecuteString clears it and Log appends numbered
        /// entries.
        /// </summary>
        public string log = "";
        /// <summary>
        /// Starts at -1 and is written only on the failure paths of ExecuteString.
        /// </summary>
        public int errorCode = -1;

        /// <summary>
        /// One flag per executed line, taken from the changeEntry argument of UpdateStateStack, so
        /// it is true only for lines that succeeded.
        /// </summary>
        public List<bool> changeList;
        /// <summary>
        /// For each line, the (name, value) pair the snapshot diff found, or ("", "") when nothing
        /// differed.
        /// </summary>
        public List<ValueTuple<string, string>> changedList_details;
        public List<ValueTuple<string, string>> erroneousChangeList_details;
        public List<string> operationList;
        /// <summary>
        /// One snapshot of the live state per executed line, appended after the line has run.
        /// </summary>
        public List<State> stateList;
        /// <summary>
        /// Bare names (stars, parentheses and '&amp;' removed) declared so far; ExecuteString
        /// checks duplicates and existence here before asking the State.
        /// </summary>
        public List<string> allVariablesList;
        public List<string> codesList;
        /// <summary>
        /// Incremented at the start of every ExecuteString call, including skipped lines.
        /// </summary>
        public int stateCount;

        private string simplifiedNotification;
        /// <summary>
        /// The single state every line mutates; snapshots in stateList are taken from it.
        /// </summary>
        private State currentIterationState;
        private int logCount;
        /// <summary>
        /// Pieces of the last line split on '=', kept public after ExecuteString returns.
        /// </summary>
        public string[] tokens;

        /* methods */

        // constructor
        public CodeExecutor() {
            // Runs before currentIterationState is created, so the log line written here has empty
            // transmuted values.
            SetSuccessAndNotification(true, "");
            changeList = new List<bool>();
            changedList_details = new List<ValueTuple<string, string>>();
            erroneousChangeList_details = new List<ValueTuple<string, string>>();
            operationList = new List<string>();
            allVariablesList = new List<string>();
            codesList = new List<string>();
            stateList = new List<State>();
            stateCount = 0;
            currentIterationState = new State();
        }

        // update state changes-related lists
        void UpdateStateStack(bool changeEntry, string operationType) {
            ValueTuple<string, string> changeDetails = new ValueTuple<string, string>("", "");
            bool changed_indeed = false;

            // prevState is the snapshot left by the previous line, or null on the very first line.
            State currState = currentIterationState;
            State prevState = stateList.Count > 0 ? stateList[stateList.Count - 1] : null;

            if (prevState != null) { // if there was indeed a previous state
                // Only levels 0 to 3 are compared. The inner break stops at the first change
                // within a level, but the outer loop keeps going, so when several levels changed
                // the reported pair comes from the highest-indexed one.
                for (int levelIndex = 0; levelIndex < 4; ++levelIndex) {
                  // A different entry count means a name was added; the first current key missing
                  // from the previous snapshot is reported.
                  if (currState.levels[levelIndex].symbolicTable.Count != prevState.levels[levelIndex].symbolicTable.Count) {
                      foreach (var (key, value) in currState.levels[levelIndex].symbolicTable) {
                          if (!prevState.levels[levelIndex].symbolicTable.ContainsKey(key)) {
                              changeDetails = new ValueTuple<string, string>(key, value);
                              changed_indeed = true;
                              break;
                          }
                      }
                  } else {
                      // With equal counts, the first key whose value string differs is reported;
                      // this indexes prevState by the current key, so the same names must be
                      // present in both.
                      foreach (var (key, value) in currState.levels[levelIndex].symbolicTable) {
                          if (prevState.levels[levelIndex].symbolicTable[key] != value) {
                              changeDetails = new ValueTuple<string, string>(key, value);
                              changed_indeed = true;
                              break;
                          }
                      }
                  }
                }
            } else { // if it's the first state
                // On the first line any stored variable counts as a change; the first enumerated
                // key of the last non-empty level is reported.
                for (int levelIndex = 0; levelIndex < 4; ++levelIndex) {
                    if (currState.levels[levelIndex].symbolicTable.Count > 0) {
                        foreach (var (key, value) in currState.levels[levelIndex].symbolicTable) {
                            changeDetails = new ValueTuple<string, string>(key, value);
                            changed_indeed = true;
                            break;
                        }
                    }
                }
            }

            // The recorded flag is the caller's success value, not the diff result, so a failed
            // line records false even when the diff found a pair.
            AddChangeListEntry(changeEntry, changed_indeed ? changeDetails : new ValueTuple<string, string>("", ""));
            AddOperation(operationType);
            // The snapshot is taken last, so the next call diffs against the state exactly as this
            // line left it.
            LogCurrentIterationState();
        }

        // log function
        void Log(string str) {
            // Each entry is indented and numbered from 1 within the current line, e.g. "[1]
            // RHSType ...".
            log += string.Format("           [{0}] {1}\n", ++logCount, str);
        }

        private bool IsNumber(string str) {
            // Only unsigned digit strings match; "-3" and "a1" are not numbers.
            return Regex.IsMatch(str, @"^\d+$");
        }

        public string RemoveUnnecessaryCharacters(string str) {
            string newString = "";
            foreach (char ch in str) {
                // Spaces, tabs, line breaks and semicolons are dropped, e.g. "int *p = &a;"
                // becomes "int*p=&a".
                if(ch != ' ' && ch != '\n' && ch != '\t' && ch != '\r' && ch != ';') {
                    newString += string.Format("{0}", ch);
                }
            }
            return newString;
        }

        public void SetSuccessAndNotification(bool success, string notification) {
            this.success = success;
            this.notification = notification;
            // The constructor calls this before currentIterationState exists, so the
            // null-conditional access is needed there.
            Log("Transmutated values: LHS (" + currentIterationState?.transmutatedValues.Item1 + "), RHS (" + currentIterationState?.transmutatedValues.Item2 + ")");
        }

        public bool GetResultValue() { return success; }

        public int GetVariableLevel(string variable) {
            // Levels are searched in stored order and the first one holding the name wins; the
            // name must be bare, without stars or '&'.
            foreach (var level in currentIterationState.levels) {
                if (level.Contains(variable))
                    return level.level;
            }
            return -1;
        }

        private string CleanTokenString(string RHS) {
            string newString = "";
            foreach (char ch in RHS) {
                // Keeps letters, digits and signs, e.g. "**(&a)" becomes "a" and "-3" stays "-3".
                if(ch != '*' && ch != '(' && ch != ')' && ch != '&') {
                    newString += string.Format("{0}", ch);
                }
            }
            return newString;
        }

        /// <summary>
        /// The order of the checks matters. A dereference such as "*(&amp;a)" also contains
        /// "&amp;a", so it has to be tested before the address-of pattern. Numbers are whole
        /// digit strings, so a name with a digit such as "a1" is a variable.
        /// </summary>
        private string AnalyzeRHSType(string RHS) {
            RHS = RemoveUnnecessaryCharacters(RHS);

            if (Regex.IsMatch(RHS, @"[*]+[(]{1}[&]{1}[a-zA-Z]{1}\w*[)]{1}")) return Constants.DereferenceOperation;
            if (Regex.IsMatch(RHS, @"[&]{1}[a-zA-Z]{1}\w*")) return Constants.AddressValue; // after this check, if we aren't looking at a dereference nor address of, then we need to check for variables and numbers
            // Anything left, including "null", "*p" or "-3", is reported as a variable.
            if (Regex.IsMatch(RHS, @"^\d+$")) return Constants.NumericalValue;
            return Constants.VariableValue;
        }

        private int GetAsteriskCount(string rawVariable) {
            int count = 0;
            foreach (char ch in rawVariable) {
                // Counts stars anywhere in the string, so "*(*p)" gives 2.
                if (ch == '*') count ++;
            }
            return count;
        }
        
        // search RHS for variables and replace w/ actual variables. someVar -> 0x5e and if not found, or if numerical, skip. ex. string RHSParser();
        public void ExecuteString(string code, string operationType, int lineIndex) {
            // Recorded before any check, so codesList gets one entry per call even when the line
            // fails.
            codesList.Add(code);

            // reset transcribed values
            currentIterationState.ResetTranscribedValues();

            // initialize
            log = "";
            logCount = 0;
            stateCount++;

            code = RemoveUnnecessaryCharacters(code);

            // For example "*p=&a" splits into "*p" and "&a"; a line without '=' gives a single
            // token.
            tokens = code.Split("=");
            if (operationType == Constants.DeclarationCase || operationType == Constants.DeclaredAssignmentCase) {
                // Drops the first three characters of the left side, so with whitespace already
                // gone "int*p" becomes "*p".
                tokens[0] = tokens[0].Substring(3, tokens[0].Length - 3);
            }

            string rawVariable;
            string variable;
            string rawValue;
            string RHSType;
            string RHSValue;

            // skip this loop if we're looking at an empty line or comment
            if (operationType == Constants.EmptyLineCase || operationType == Constants.CommentLineCase) {
                // Skipped lines still record a snapshot so the per-line lists stay aligned.
                UpdateStateStack(false, operationType);
                simplifiedNotification = "skipping. (empty line or comment)";
                SetSuccessAndNotification(true, simplifiedNotification);
                return;
            }

            // if we deal with a declaration
            if (operationType == Constants.DeclarationCase) {
                // slice the actual variable from the raw variable w/ asterisks + parentheses + ampersand
                rawVariable = tokens[0];
                // "*p" and "*(p)" both reduce to "p", so the duplicate check sees the bare name.
                variable = CleanTokenString(rawVariable);

                // check if variable already exists
                if (allVariablesList.Contains(variable)) {
                    UpdateStateStack(false, operationType);
                    simplifiedNotification = "variable already exists";
                    SetSuccessAndNotification(false, simplifiedNotification);
                    errorCode = Constants.VariableAlreadyExistent;
                    return;
                }
                // The name is recorded before AddVariable runs, and dropped again if it rejects
                // the declaration.
                allVariablesList.Add(variable);
                
                (bool, int) incomingValue = currentIterationState.AddVariable(rawVariable);

                // The logged value is the (ok, code) pair returned by the state.
                Log($"Attempted to add variable '{variable}'.  Returned: {incomingValue}");
                if (currentIterationState.log != "")
                    Log("State Log: " + currentIterationState.log);

                // There is no return after this if/else; the later blocks test other operationType
                // values, so none of them run for a declaration.
                if (incomingValue.Item1 == false) {
                    allVariablesList.Remove(variable);
                    UpdateStateStack(false, operationType);
                    simplifiedNotification = Constants.GetErrorNameSimplified(incomingValue.Item2) ?? "";
                    SetSuccessAndNotification(false, simplifiedNotification);
                    errorCode = incomingValue.Item2;
                } else {
                    UpdateStateStack(true, operationType);
                    simplifiedNotification = "line executed successfully";
                    SetSuccessAndNotification(true, simplifiedNotification);
                }
            }

            // if we deal with a set variable
            if (operationType == Constants.AssignmentCase) {
                /* check for some memory rules */

                    rawVariable = tokens[0];
                    // Only leading stars are stripped: "**p" gives count 2 and "p", while "*(p)"
                    // gives count 1 and "(p)", which is cleaned later.
                    int rawVariableAsteriskCount = GetAsteriskCount(rawVariable);
                    variable = rawVariable[rawVariableAsteriskCount..];
                    // The reserved-name check runs on the star-stripped name before parentheses
                    // are removed.
                    if (variable == "null" || variable == "int") {
                    UpdateStateStack(false, operationType);
                    simplifiedNotification = "cannot use a reserved name (LHS)";
                    SetSuccessAndNotification(false, simplifiedNotification);
                    errorCode = Constants.ReservedLHSVariableNameError;
                    return;
                }
            

                // check if variable exists
                if (!allVariablesList.Contains(CleanTokenString(variable))) {
                    UpdateStateStack(false, operationType);
                    // A left side that cleans to a digit string, e.g. "*5", is reported as a
                    // literal rather than a missing variable.
                    if (Regex.IsMatch(CleanTokenString(variable), @"^-?\d+$")) {
                        simplifiedNotification = "LHS expression results to '" + CleanTokenString(variable) + "'. Cannot edit a literal value!";
                    } else
                        simplifiedNotification = "variable '" + CleanTokenString(variable) + "' not found";
                    SetSuccessAndNotification(false, simplifiedNotification);
                    errorCode = Constants.VariableDoesNotExist;
                    return;
                }

                // get the value
                rawValue = tokens[1];
                // RHSValue is the bare name used for level lookups; RHSType only feeds the numeric
                // check in the level message below.
                RHSValue = CleanTokenString(rawValue);
                RHSType = AnalyzeRHSType(rawValue);
                Log("RHSType (from here lol): " + RHSType);

                // The raw left side, stars included, goes to the state, which resolves the
                // dereferences.
                var setValue = currentIterationState.SetVariable(rawVariable, rawValue);
                Log($"Attempted to set variable '{rawVariable}' to {rawValue}.  Returned: {setValue}");
                if (currentIterationState.log != "")
                    Log("State Log: " + currentIterationState.log);

                success = setValue.Item1;

                // assess if success
                UpdateStateStack(success, operationType);
                if (!success) {
                    /* begin error assessment */
                    if (currentIterationState.priorityErrorMessage != "") {
                        simplifiedNotification = currentIterationState.priorityErrorMessage;
                        errorCode = setValue.Item2;
                    } else {
                        // Without a priority message, codes above ErrorList.Count get a generic label.
                        simplifiedNotification = (setValue.Item2 > Constants.ErrorList.Count) ? "error not yet labelled" : Constants.GetErrorNameSimplified(setValue.Item2);
                    }
                    errorCode = setValue.Item2;
                    // if not, then assess why fail and update notification accordingly
                    if (setValue.Item2 == Constants.VariableAlreadyExistent) {
                        SetSuccessAndNotification(false, simplifiedNotification ?? "");
                    } else if (setValue.Item2 == Constants.ValueNotParseableInt) {
                        SetSuccessAndNotification(false, simplifiedNotification ?? "");
                    } else if (setValue.Item2 == Constants.VariableDoesNotExist) {
                        SetSuccessAndNotification(false, simplifiedNotification ?? "");
                    } else if (setValue.Item2 == Constants.TriedAccessingNullRHSValue) {
                        simplifiedNotification = "Expression '" + rawValue + "' refers to a null address";
                        SetSuccessAndNotification(false, simplifiedNotification ?? "");
                    } else if (setValue.Item2 == Constants.InvalidLevelAccess_LHS) {
                        // if access due to invalid level
                        if (GetVariableLevel(RHSValue) == -1 && !IsNumber(RHSValue)) {
                            simplifiedNotification += ": '" + rawValue + "' does not exist";
                            SetSuccessAndNotification(false, simplifiedNotification ?? "");
                        } else {
                            // The level rule that is broken: the level the LHS reaches must be
                            // the level of the RHS value ('&' adds one, each '*' takes one).
                            int RHSLevel = RHSType == Constants.NumericalValue ? 0 : GetVariableLevel(RHSValue) - GetAsteriskCount(rawValue) + (rawValue.Contains("&") ? 1 : 0);
                            // Worked example: p on level 2 and a on level 1, line "*p=*a": LHS
                            // gives 2 - 1 = 1, RHS gives 1 - 1 + 0 = 0, and the message ends
                            // "1[LHS] ≠ 0[RHS]". A numeric RHS counts as level 0.
                            simplifiedNotification += ". " + (GetVariableLevel(CleanTokenString(variable)) - rawVariableAsteriskCount) + "[LHS] ≠ " + RHSLevel + "[RHS]";
                            SetSuccessAndNotification(false, simplifiedNotification ?? "");
                        }
                    } else if (setValue.Item2 == Constants.LHSResultsToInaccessibleValue) {
                        // rawVariable still includes its stars here, so the message shows the left
                        // side as written.
                        simplifiedNotification = "LHS '" + rawVariable + "' results to inaccessible value";
                        SetSuccessAndNotification(false, simplifiedNotification ?? "");
                    } else if (setValue.Item2 == Constants.CannotAssignNullToIntVariable) {
                        SetSuccessAndNotification(false, simplifiedNotification ?? "");
                    } else {
                        SetSuccessAndNotification(false, simplifiedNotification ?? "");
                    }
                    /* end error assessment */
                } else { // else, then it's a success LOL
                    simplifiedNotification = "line executed successfully";
                    SetSuccessAndNotification(true, simplifiedNotification);
                }
            }

            // if we deal with access to a variable's declaration
            if (operationType == Constants.DeclaredAssignmentCase) {
                // A declaration with an initial value: the name is first added exactly as in the
                // declaration case, then tokens[1] is assigned to it.
                rawVariable = tokens[0];
                Log("rawVariable (inside part 1): " + rawVariable + ", tokens: " + tokens[0] + ", " + tokens[1]);
                variable = CleanTokenString(rawVariable);

                // check if variable already exists
                if (allVariablesList.Contains(variable)) {
                    UpdateStateStack(false, operationType);
                    simplifiedNotification = "variable already exists";
                    SetSuccessAndNotification(false, simplifiedNotification);
                    errorCode = Constants.VariableAlreadyExistent;
                    return;
                }
                allVariablesList.Add(variable);
                
                (bool, int) incomingValue = currentIterationState.AddVariable(rawVariable);

                Log($"Attempted to add variable '{variable}'.  Returned: {incomingValue}");
                if (currentIterationState.log != "")
                    Log("State Log: " + currentIterationState.log);

                /* begin error assessment */
                if (incomingValue.Item1 == false) {
                    allVariablesList.Remove(variable);
                    UpdateStateStack(false, operationType);
                    simplifiedNotification = Constants.GetErrorNameSimplified(incomingValue.Item2) ?? "";
                    SetSuccessAndNotification(false, simplifiedNotification);
                    errorCode = incomingValue.Item2;
                    return;
                }
                /* end error assessment */

                /* start mini-assignment */
                rawVariable = CleanTokenString(tokens[0]);
                int level = GetVariableLevel(rawVariable);

                Log("rawVariable (inside part 2): " + rawVariable + ", tokens: " + tokens[0] + ", " + tokens[1]);

                /* check for some memory rules */

                    variable = rawVariable;
                    if (variable == "null" || variable == "int") {
                    UpdateStateStack(false, operationType);
                    simplifiedNotification = "cannot use a reserved name (LHS)";
                    SetSuccessAndNotification(false, simplifiedNotification);
                    errorCode = Constants.ReservedLHSVariableNameError;
                    return;
                }

                // check if variable exists
                if (!allVariablesList.Contains(CleanTokenString(variable))) {
                    UpdateStateStack(false, operationType);
                    if (Regex.IsMatch(CleanTokenString(variable), @"^-?\d+$")) {
                        simplifiedNotification = "LHS expression results to '" + CleanTokenString(variable) + "'. Cannot edit a literal value!";
                    } else
                        simplifiedNotification = "variable '" + CleanTokenString(variable) + "' not found";
                    SetSuccessAndNotification(false, simplifiedNotification);
                    errorCode = Constants.VariableDoesNotExist;
                    return;
                }

                // get the value
                rawValue = tokens[1];
                RHSValue = CleanTokenString(rawValue);
                RHSType = AnalyzeRHSType(rawValue);
                Log("RHSType (from here lol): " + RHSType);

                var setValue = currentIterationState.SetVariable(rawVariable, rawValue);
                Log($"Attempted to set variable '{rawVariable}' to {rawValue}.  Returned: {setValue}");
                if (currentIterationState.log != "")
                    Log("State Log: " + currentIterationState.log);

                success = setValue.Item1;

                // assess if success
                UpdateStateStack(success, operationType);
                // A failed assignment does not undo the declaration; the name stays in
                // allVariablesList.
                if (!success) {
                    /* begin error assessment */
                    if (currentIterationState.priorityErrorMessage != "") {
                        simplifiedNotification = currentIterationState.priorityErrorMessage;
                        errorCode = setValue.Item2;
                    } else {
                        simplifiedNotification = (setValue.Item2 > Constants.ErrorList.Count) ? "error not yet labelled" : Constants.GetErrorNameSimplified(setValue.Item2);
                    }
                    errorCode = setValue.Item2;
                    
                    // if not, then assess why fail and update notification accordingly
                    if (setValue.Item2 == Constants.VariableAlreadyExistent) {
                        SetSuccessAndNotification(false, simplifiedNotification ?? "");
                    } else if (setValue.Item2 == Constants.ValueNotParseableInt) {
                        SetSuccessAndNotification(false, simplifiedNotification ?? "");
                    } else if (setValue.Item2 == Constants.VariableDoesNotExist) {
                        SetSuccessAndNotification(false, simplifiedNotification ?? "");
                    } else if (setValue.Item2 == Constants.TriedAccessingNullRHSValue) {
                        simplifiedNotification = "Expression '" + rawValue + "' refers to a null address";
                        SetSuccessAndNotification(false, simplifiedNotification ?? "");
                    } else if (setValue.Item2 == Constants.InvalidLevelAccess_LHS) {
                        // if access due to invalid level
                        if (GetVariableLevel(RHSValue) == -1 && !IsNumber(RHSValue)) {
                            simplifiedNotification += ": '" + rawValue + "' does not exist";
                            SetSuccessAndNotification(false, simplifiedNotification ?? "");
                        } else {
                            SetSuccessAndNotification(false, simplifiedNotification ?? "");
                        }
                    } else if (setValue.Item2 == Constants.LHSResultsToInaccessibleValue) {
                        simplifiedNotification = "LHS '" + rawVariable + "' results to inaccessible value";
                        SetSuccessAndNotification(false, simplifiedNotification ?? "");
                    } else if (setValue.Item2 == Constants.CannotAssignNullToIntVariable) {
                        SetSuccessAndNotification(false, simplifiedNotification ?? "");
                    } else if (setValue.Item2 == Constants.CannotAssignValueToLiteralValue) {
                        SetSuccessAndNotification(false, simplifiedNotification ?? "");
                    } else {
                        SetSuccessAndNotification(false, simplifiedNotification ?? "");
                    }
                    /* end error assessment */
                } else { // else, then it's a success LOL
                    simplifiedNotification = "line executed successfully";
                    SetSuccessAndNotification(true, simplifiedNotification);
                }
                /* end mini-assignment */
            }

            // if none are triggered after all this mess, then it's an unidentified exception :/
            if (operationType != Constants.AssignmentCase && operationType != Constants.DeclarationCase && operationType != Constants.DeclaredAssignmentCase) {
                UpdateStateStack(false, operationType);
                simplifiedNotification = "an unlabelled exception has occurred";
                SetSuccessAndNotification(false, simplifiedNotification);
                errorCode = Constants.NotFound;
            }
        }

        public void LogCurrentIterationState() {
            // Writes the live variable count to the Unity console on every snapshot.
            UnityEngine.Debug.Log($"currentIterationState.GetVariablesList().Count: {currentIterationState.GetVariablesList().Count}");
            // UpdateStateStack diffs the live state against the last entry here, so this entry has
            // to be a separate copy rather than the live object.
            stateList.Add(Methods.CreateDeepMemoryCopy<State>(currentIterationState));
        }

        /// <summary>
        /// Both lists are appended together so they keep the same length as stateList.
        /// </summary>
        public void AddChangeListEntry(bool hasChanged, ValueTuple<string, string> details) {
            changeList.Add(hasChanged);
            changedList_details.Add(details);
        }
        public void AddErroneousChangeListEntry(ValueTuple<string, string> details) {
            erroneousChangeList_details.Add(details);
        }

        public void AddOperation(string operation) {
            operationList.Add(operation);
        }
    }
}
