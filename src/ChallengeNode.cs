using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A node completes only when every checker passes at once; with no checkers it completes on the
/// first state change it hears of.
/// </summary>
public class ChallengeNode : IStateListener {
    // List of ways this node can be completed: ie, when a state variable meets or exceeds a certain value
    private List<StateVariableChecker> m_checks;

    // Nodes that should be completed before this
    private List<ChallengeNode> m_prerequisites;

    // Nodes to unlock when completed
    private List<ChallengeNode> m_children;

    public string Name {
        get;
        private set;
    }

    public string Location {
        get; set;
    }

    public string Hint {
        get {
            return LocalText.Get(HintKey);
        }
    }

    public string HintKey {
        protected get;
        set;
    }

    public bool Complete {
        get;
        private set;
    }

    public List<ChallengeNode> Prerequisites {
        get {
            return m_prerequisites;
        }
    }

    public List<ChallengeNode> Children {
        get {
            return m_children;
        }
    }

    public List<string> Vars {
        get {
            List<string> toReturn = new List<string>();
            foreach(StateVariableChecker svc in m_checks) {
                toReturn.Add(svc.Relevant().name);
            }

            return toReturn;
        }
    }

    public ChallengeNode(string name) {
        Name = name;
        m_checks = new List<StateVariableChecker>();
        m_prerequisites = new List<ChallengeNode>();
        m_children = new List<ChallengeNode>();
    }

    public void AddPrerequisite(ChallengeNode n) {
        // Keeps both directions in sync so forward and backward searches see the same edges.
        n.m_children.Add(this);
        m_prerequisites.Add(n);
    }

    public void AddCompleter(StateBool sb) {
        m_checks.Add(new StateVariableChecker(sb));
        StateManager.Subscribe(sb, this);
    }

    public void AddCompleter(StateInt si, int meetOrExceed) {
        m_checks.Add(new StateVariableChecker(si, meetOrExceed));
        StateManager.Subscribe(si, this);
    }

    public bool PrerequisitesComplete() {
        return !m_prerequisites.Exists(n => !n.Complete);
    }

    public void OnStateChange() {
        bool doComplete = true;
        foreach(StateVariableChecker check in m_checks) {
            if(!check.Check()) {
                doComplete = false;
                break;
            }
        }

        // Completion can revert to false if a variable drops back below its threshold.
        if(doComplete != Complete) Complete = doComplete;
    }

    /// <summary>
    /// Returns null when this node is incomplete but blocked; a completed node recurses into
    /// children in insertion order.
    /// </summary>
    public ChallengeNode GetForwardsChallenge() {
        // Completability starts at the root and moves towards the child nodes
        // This method must follow prerequisites for completability, then find
        // a node which can be completed.

        // If this node can be completed, return it
        if(!Complete) {
            if(PrerequisitesComplete()) {
                return this;
            }
        } else {
            // Otherwise, search through its children
            foreach(ChallengeNode child in m_children) {
                ChallengeNode childPossibility = child.GetForwardsChallenge();
                if(childPossibility != null) {
                    return childPossibility;
                }
            }
        }

        // No completable child was found
        return null;
    }

    /// <summary>
    /// Only incomplete nodes are searched; a completed node returns null, so this walks back to the
    /// earliest open step.
    /// </summary>
    public ChallengeNode GetBackwardsChallenge() {
        // Backwards challenge is conveying where the player has been, rather than
        // where the player can be. We search backwards up the list of prerequisites
        // to find out what we've been working on.

        // If this node can be completed, return it
        if(!Complete) {
            if(PrerequisitesComplete()) {
                return this;
            }

            // Otherwise, search through its prerequisites
            foreach(ChallengeNode prereq in m_prerequisites) {
                ChallengeNode prereqPossibility = prereq.GetBackwardsChallenge();
                if(prereqPossibility != null) {
                    return prereqPossibility;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Only logs; Complete is never changed here.
    /// </summary>
    public void ForceComplete() {
        if(!Complete) {
            Debug.LogError("Forcing a DAG node to be complete is not currently possible.");
        }
    }
}
