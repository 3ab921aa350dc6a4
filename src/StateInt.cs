/*
 * An integer state variable; assigning a different value notifies subscribers, and Deserialize
 * uses int.Parse, which throws on text that is not a whole number.
 */
using UnityEngine;

public class StateInt : StateVariable {
    protected int m_value;

    public int Value {
        get {
            return m_value;
        }
        set {
            int oldVal = m_value;
            m_value = value;
            if(oldVal != value) StateManager.NotifySubscribers(this);
        }
    }

    public override string Serialize() {
        return m_value.ToString();
    }

    public override void Deserialize(string s) {
        Value = int.Parse(s);
    }

    public override void Reset() {
        Value = 0;
    }
}
