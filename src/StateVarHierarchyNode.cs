/*
 * Builds a tree of state variables from their names, treating each space as a folder separator;
 * each node records the variable types found beneath it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StateVarHierarchyNode {
    public string name;
    public string fullName;
    public StateVariable variable;
    public List<StateVarHierarchyNode> children;
    public bool invalid;
    public HashSet<Type> containedTypes;

    public StateVarHierarchyNode(string name, string fullName) {
        this.name = name;
        this.fullName = fullName;
        children = new List<StateVarHierarchyNode>();
        containedTypes = new HashSet<Type>();
    }

    public bool IsRealVar {
        get {
            return variable != null;
        }
    }

    /// <summary>
    /// Adding 'Items Keys gold' under the root creates or reuses 'Items' (_Items) and 'Keys'
    /// (_Items_Keys), then a leaf 'gold' (_Items_Keys_gold) that holds the variable. Leaves are
    /// never merged, so a repeated name adds a second leaf.
    /// </summary>
    public void Add(string newKey, StateVariable stateVar) {
        containedTypes.Add(stateVar.GetType());

        // Determine if this uses any organizational spaces, if so this is a new node
        int split = newKey.IndexOf(' ');
        if(split >= 0) {
            string front = newKey.Substring(0, split);
            string rest = newKey.Substring(split + 1);

            StateVarHierarchyNode child = children.Find((StateVarHierarchyNode svhn) => { return svhn.name == front; });
            if(child == null) {
                StateVarHierarchyNode newNode = new StateVarHierarchyNode(front, fullName + "_" + front);
                children.Add(newNode);
                newNode.Add(rest, stateVar);
            } else
                child.Add(rest, stateVar);
        } else {
            // Otherwise we have a variable to add here
            StateVarHierarchyNode variableNode = new StateVarHierarchyNode(newKey, fullName + "_" + newKey);
            variableNode.containedTypes.Add(stateVar.GetType());
            variableNode.variable = stateVar;
            children.Add(variableNode);
        }
    }

    /// <summary>
    /// Only sets the flag; nothing here clears it.
    /// </summary>
    public void Invalidate() {
        invalid = true;
    }
}
