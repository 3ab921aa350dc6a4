/*
 * Loads a graph of challenges from a tab-separated text asset and answers which challenge the
 * player should work on next. Initialize reads the text line by line. Each 'begin' opens a
 * ChallengeNode. Lines up to 'end' attach prerequisites, completion conditions, a hint key and a
 * location to that node. Nodes are indexed by name and by location in static dictionaries. The
 * query methods read those dictionaries and the root, so Initialize must run before any of them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ChallengeGraph {
    private static ChallengeNode m_rootNode;
    /// <summary>
    /// Keyed by the name on each 'begin' line; a repeated name replaces the earlier entry, so later
    /// 'r' lines resolve to the newest node.
    /// </summary>
    private static Dictionary<string, ChallengeNode> m_nodesByName;

    /// <summary>
    /// Lists nodes per location in the order of their 'l' lines; GetChallengeForLocation scans in
    /// this order, so the first eligible node listed wins.
    /// </summary>
    private static Dictionary<string, List<ChallengeNode>> m_nodesByLocation;

    public static ChallengeNode Root {
        get {
            return m_rootNode;
        }
    }

    /// <summary>
    /// Discards any earlier graph and rebuilds it. It must run after StateManager.Awake, because
    /// 'c' lines look up variables and subscribe nodes through StateManager. A bad line is logged
    /// and skipped, and parsing carries on to the end of the text.
    /// </summary>
    public static void Initialize(TextAsset dagText) {
        m_rootNode = null;
        m_nodesByName = new Dictionary<string, ChallengeNode>();
        m_nodesByLocation = new Dictionary<string, List<ChallengeNode>>();

        // Build the graph via the file
        StringReader textReader = new StringReader(dagText.text);
        // Non-null only between a 'begin' and its 'end'; every attribute line applies to this
        // node.
        ChallengeNode currentNode = null;

        // Counts every line read, so error messages report the 1-based line as lineIndex + 1.
        int lineIndex = 0;
        while(textReader.Peek() != -1) {
            string curLine = textReader.ReadLine();
            string[] fields = curLine.Split('\t');
            if(fields.Length == 0) continue; // Just in case someone leaves a blank line...

            // The key differentiating info is always conveyed in the first field
            switch(fields[0]) {
                case "begin":
                    if(currentNode == null) {
                        if(fields.Length <= 1) {
                            NotEnoughFieldsError(lineIndex);
                            break;
                        }

                        // A nested 'begin' is rejected, so blocks never overlap; the node is
                        // registered by name at once, before its 'end' is seen.
                        currentNode = new ChallengeNode(fields[1]);
                        m_nodesByName[currentNode.Name] = currentNode;

                        // If we don't have a root built already, this must be it
                        if(m_rootNode == null) m_rootNode = currentNode;
                    } else
                        MalformedFileError(fields[0], lineIndex, "Previous block not ended");
                    break;
                case "end":
                    if(currentNode != null) {
                        // DEBUG: Notify people if the location is unspecified
                        if(currentNode.Location == null) Debug.LogWarning("No location specified for challenge " + currentNode.Name);
                        currentNode = null;
                    } else
                        MalformedFileError(fields[0], lineIndex, "Block not yet begun");
                    break;
                case "r":
                    if(currentNode != null) {
                        if(fields.Length <= 1) {
                            NotEnoughFieldsError(lineIndex);
                            break;
                        }

                        // Prerequisites resolve only against nodes already begun, so a node must
                        // be listed before any block that requires it.
                        if(m_nodesByName.ContainsKey(fields[1]))
                            currentNode.AddPrerequisite(m_nodesByName[fields[1]]);
                        else
                            MalformedFileError(curLine, lineIndex, "That challenge node not yet declared");
                    } else
                        MalformedFileError(fields[0], lineIndex, "Not between 'begin' and 'end' tags");
                    break;
                case "c":
                    if(currentNode != null) {
                        // Two fields name a StateBool that must be true; three name a StateInt and
                        // the minimum it must reach, e.g. 'c', 'coins', '5' completes once coins
                        // >= 5.
                        if(fields.Length == 2) {
                            // State bool
                            StateBool completer = (StateBool)StateManager.FindVariable(fields[1]);
                            if(completer == null)
                                Debug.LogError("Could not fetch StateBool " + fields[1] + " for challenge " + currentNode.Name + " on line " + (lineIndex + 1));
                            else
                                currentNode.AddCompleter(completer);

                        } else if(fields.Length == 3) {

                            // State int
                            int meetOrExceed;
                            if(!int.TryParse(fields[2], out meetOrExceed)) {
                                MalformedFileError(curLine, lineIndex, "Could not parse 3rd field as an integer value");
                            } else {
                                StateInt completer = (StateInt)StateManager.FindVariable(fields[1]);
                                if(completer == null)
                                    Debug.LogError("Could not fetch StateInt " + fields[1] + " for challenge " + currentNode.Name + " on line " + (lineIndex + 1));
                                else
                                    currentNode.AddCompleter(completer, meetOrExceed);
                            }
                        } else {
                            NotEnoughFieldsError(lineIndex);
                            break;
                        }

                    } else
                        MalformedFileError(fields[0], lineIndex, "Not between 'begin' and 'end' tags");
                    break;
                case "h":
                    if(currentNode != null) {
                        if(fields.Length <= 1) {
                            NotEnoughFieldsError(lineIndex);
                            break;
                        }

                        // A later 'h' line in the same block overwrites the key.
                        currentNode.HintKey = fields[1];
                    } else
                        MalformedFileError(fields[0], lineIndex, "Not between 'begin' and 'end' tags");
                    break;
                case "l":
                    if(currentNode != null) {
                        if(fields.Length <= 1) {
                            NotEnoughFieldsError(lineIndex);
                            break;
                        }

                        // A second 'l' line in one block overwrites Location, but the node stays
                        // listed under both locations.
                        currentNode.Location = fields[1];

                        // Also register in the location dictionary for easier searching later
                        if(!m_nodesByLocation.ContainsKey(fields[1])) m_nodesByLocation[fields[1]] = new List<ChallengeNode>();
                        m_nodesByLocation[fields[1]].Add(currentNode);
                    } else
                        MalformedFileError(fields[0], lineIndex, "Not between 'begin' and 'end' tags");
                    break;
                case "i":
                case "":
                    // Ignore this line
                    break;
                default:
                    MalformedFileError(fields[0], lineIndex, "Did not know how to handle symbol");
                    break;
            }

            ++lineIndex;
        } // End while(not end of file)
    }

    /// <summary>
    /// Prefers a completable node at the location; otherwise falls back to a forward walk from the
    /// root, which may also give null.
    /// </summary>
    public static ChallengeNode GetChallenge(string location) {
        return GetChallengeForLocation(location) ?? m_rootNode.GetForwardsChallenge();
    }

    public static ChallengeNode GetChallengeForLocation(string location) {
        return GetChallengeForLocation(location, true);
    }

    /// <summary>
    /// Returns the first incomplete node at the location; with requireCompletable it also skips
    /// nodes whose prerequisites are unfinished. For A (complete), B (incomplete, prerequisite
    /// open) and C (incomplete, prerequisites done), true gives C and false gives B.
    /// </summary>
    public static ChallengeNode GetChallengeForLocation(string location, bool requireCompletable) {
        if(!m_nodesByLocation.ContainsKey(location)) {
            Debug.Log("No challenges exist at all for " + location);
            return null;
        }

        foreach(ChallengeNode cn in m_nodesByLocation[location]) {
            if(!cn.Complete) {
                if(!requireCompletable || cn.PrerequisitesComplete())
                    return cn;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns a copy, so callers can change it without touching the index; an unknown location
    /// gives an empty list rather than null.
    /// </summary>
    public static List<ChallengeNode> GetAllChallengesForLocation(string location) {
        if(!m_nodesByLocation.ContainsKey(location)) {
            return new List<ChallengeNode>();
        }

        return new List<ChallengeNode>(m_nodesByLocation[location]);
    }

    private static void NotEnoughFieldsError(int lineIndex) {
        Debug.LogError("Challenge Graph: Not enough fields on line " + (lineIndex + 1) + ". Remember: Tab separation required!");
    }

    private static void MalformedFileError(string type, int lineIndex, string explanation) {
        Debug.LogError("Challenge Graph: Cannot '" + type + "' on line " + (lineIndex + 1) + ": " + explanation);
    }
}
