/*
 * Central store of the game's state variables. Awake indexes the assets in m_allVars by name and
 * registers with the user profile. Variables are then found by name, listeners subscribe per
 * variable, and each value change calls NotifySubscribers. Loading and resetting wrap changes in a
 * batch, so each listener is called once at the end. Subscription edits made while listeners run
 * are queued until the outermost notification finishes.
 */
using System.Collections.Generic;
using UnityEngine;

public class StateManager : MonoBehaviour, IProfileData {
    private static Dictionary<string, StateVariable> m_varsByName;
    /// <summary>
    /// Per-variable listener lists; Subscribe never adds the same listener twice.
    /// </summary>
    private static Dictionary<StateVariable, List<IStateListener>> m_listeners;

    public StateVariable[] m_allVars;

    /// <summary>
    /// True while listeners are being called; Subscribe and Unsubscribe then queue their change,
    /// because editing a list during its foreach would throw.
    /// </summary>
    private static bool m_delaySubscriptionModifications;
    private static List<SubscriberInfo> m_delayedSubscribers;
    private static List<SubscriberInfo> m_delayedUnsubscribers;

    private static StateVarHierarchyNode m_heirarchyRoot;

    private static bool m_batchNotifications;
    private static HashSet<IStateListener> m_batchedListeners;

    private static StateManager m_instance;

    public static bool Loaded {
        get {
            return m_instance != null;
        }
    }

    public static StateVarHierarchyNode Root {
        get {
            return m_heirarchyRoot;
        }
    }

    public static bool Loading {
        get; private set;
    }

    /// <summary>
    /// Returns null for unknown names; needs Awake to have run.
    /// </summary>
    public static StateVariable FindVariable(string name) {
        return m_varsByName.ContainsKey(name) ? m_varsByName[name] : null;
    }

    /// <summary>
    /// Batched, so a listener tied to several variables is called once after all are reset.
    /// </summary>
    public static void ResetState() {
        StartBatching();
        foreach(StateVariable sv in m_instance.m_allVars)
            sv.Reset();
        EndBatching();
    }

    /// <summary>
    /// Each entry is a name, a tab, then a value. Entries with no tab or an unknown name are
    /// skipped with a warning, and a repeated name keeps its last value. An empty array marks a
    /// fresh profile, so OneTimeSetup runs after the batch closes and its change notifies at once.
    /// </summary>
    public static void LoadStateArray(string[] stateStrings) {
        Loading = true;
        StartBatching();
		
		HashSet<StateVariable> loadedVars = new HashSet<StateVariable>(); 
		
        foreach(string s in stateStrings) {
            string[] KVP = s.Split('\t');
            if(KVP.Length < 2) {
                Debug.LogWarning(s + " lacks a value and could not be loaded.");
                continue;
            }

            StateVariable sv = FindVariable(KVP[0]);
            if(sv != null) {
                sv.Deserialize(KVP[1]);
				loadedVars.Add(sv);
            } else {
                Debug.LogWarning("The state variable " + KVP[0] + " was not found");
            }
        }

        EndBatching();
        Loading = false;
		
		if (stateStrings.Length > 0) {
			// Warn us if there's a variable we didn't load
			foreach (StateVariable sv in m_instance.m_allVars) {
				if (!loadedVars.Contains(sv)) {
					Debug.LogWarning("The state variable " + sv.name + " was not set on load");
				}
			}
		} else {
			// One time set up
			OneTimeSetup();
		}
    }

    /// <summary>
    /// Each line is the variable name, a tab and its serialized value, in m_allVars order; loading
    /// matches by name, so the order is not relied on.
    /// </summary>
    public static string[] GetStateArray() {
        string[] toReturn = new string[m_instance.m_allVars.Length];

        for(int i = 0; i < toReturn.Length; ++i) {
            StateVariable sv = m_instance.m_allVars[i];
            toReturn[i] = sv.name + "\t" + sv.Serialize();
        }

        return toReturn;
    }

    public static void OneTimeSetup() {
        // Random.Range with ints excludes the upper bound, so the seed falls between 0 and 31999.
        m_instance.m_profileHOSeedVar.Value = UnityEngine.Random.Range(0, 32000);
    }

    public static void Subscribe(StateVariable variable, IStateListener subscriber) {
        if(variable == null) {
            Debug.LogError("Cannot subscribe to null variable, " + subscriber.ToString());
            return;
        }

        if(!m_delaySubscriptionModifications) {
            if(!m_listeners.ContainsKey(variable)) m_listeners[variable] = new List<IStateListener>();
            if(!m_listeners[variable].Contains(subscriber)) m_listeners[variable].Add(subscriber);
        } else {
            m_delayedSubscribers.Add(new SubscriberInfo(variable, subscriber));
        }
    }

    public static void Unsubscribe(StateVariable variable, IStateListener unsubscriber) {
        if(variable == null) {
            Debug.LogError("Cannot unsubscribe from null variable, " + unsubscriber.ToString());
            return;
        }

        if(!m_delaySubscriptionModifications) {
            if(m_listeners.ContainsKey(variable)) m_listeners[variable].Remove(unsubscriber);
        } else {
            m_delayedUnsubscribers.Add(new SubscriberInfo(variable, unsubscriber));
        }
    }

    /// <summary>
    /// A second call before EndBatching logs an error and keeps the open batch, so the first
    /// EndBatching that follows closes it.
    /// </summary>
    public static void StartBatching() {
        if(m_batchNotifications) {
            Debug.LogError("Cannot nest batches");
            return;
        }

        m_batchNotifications = true;
        m_batchedListeners = new HashSet<IStateListener>();
    }

    /// <summary>
    /// The flag is cleared before listeners run, so variables they change notify at once; the set
    /// is copied and cleared first, so each collected listener is called once.
    /// </summary>
    public static void EndBatching() {
        m_batchNotifications = false;
        IStateListener[] finalListeners = new IStateListener[m_batchedListeners.Count];
        m_batchedListeners.CopyTo(finalListeners);
        m_batchedListeners.Clear();

        foreach(IStateListener listener in finalListeners)
            listener.OnStateChange();
    }

    public static void NotifySubscribers(StateVariable svar) {
        // A listener that changes another variable re-enters here; only the outermost call clears
        // this flag (even if a listener throws) and applies the queued changes, after its loop ends.
        bool nested = m_delaySubscriptionModifications;
        m_delaySubscriptionModifications = true;
        try {
            if(m_listeners.ContainsKey(svar)) {
                foreach(IStateListener subscriber in m_listeners[svar]) {
                    // While batching, listeners are only collected, and the HashSet merges repeats
                    // across variables.
                    if(m_batchNotifications)
                        m_batchedListeners.Add(subscriber);
                    else
                        subscriber.OnStateChange();
                }
            }
        } finally {
            m_delaySubscriptionModifications = nested;
        }
        if(nested) return;

        // Unsubscribes apply before subscribes, so a listener that does both during one
        // notification ends up subscribed.
        foreach(var si in m_delayedUnsubscribers)
            Unsubscribe(si.variable, si.subscriber);
        m_delayedUnsubscribers.Clear();

        foreach(var si in m_delayedSubscribers)
            Subscribe(si.variable, si.subscriber);
        m_delayedSubscribers.Clear();
    }

    public static int HOSeed() {
        return m_instance.m_profileHOSeedVar.Value;
    }
	
	public static StateString CurrentLocationVar() {
		return m_instance.m_profileLocationVar;
	}

    public static StateVariable[] AllVars() {
        return m_instance.m_allVars;
    }

    private struct SubscriberInfo {
        public StateVariable variable;
        public IStateListener subscriber;
        public SubscriberInfo(StateVariable v, IStateListener s) {
            this.variable = v;
            this.subscriber = s;
        }
    }

    public StateInt m_profileHOSeedVar;
	
	public StateString m_profileLocationVar;

    /// <summary>
    /// Keeps any existing instance and rebuilds the name hierarchy from m_allVars.
    /// </summary>
    public void SetupStaticEditorReferences() {
        if(!m_instance)
            m_instance = this;

        BuildHeirarchy();
    }

    private static void BuildHeirarchy() {
        // Subscribers need to invalidate their hierarchies before the hierarchy root is destroyed
        if(m_heirarchyRoot != null) m_heirarchyRoot.Invalidate();

        // The root's empty fullName gives every descendant a fullName that starts with an
        // underscore.
        m_heirarchyRoot = new StateVarHierarchyNode("State Variables", string.Empty);
        foreach(StateVariable sv in m_instance.m_allVars) {
            m_heirarchyRoot.Add(sv.name, sv);
        }
    }

    public string FileName {
        get {
            return "vars";
        }
    }

    /// <summary>
    /// Builds every static table that FindVariable, Subscribe and the other static members read; a
    /// later Awake replaces them, dropping existing listeners.
    /// </summary>
    protected void Awake() {
        m_varsByName = new Dictionary<string, StateVariable>();
        foreach(StateVariable sv in m_allVars) {
            m_varsByName[sv.name] = sv;
        }
		
        m_listeners = new Dictionary<StateVariable, List<IStateListener>>();
        m_delayedSubscribers = new List<SubscriberInfo>();
        m_delayedUnsubscribers = new List<SubscriberInfo>();
		
        m_instance = this;

        UserProfile.RegisterData(this);
    }

    public string[] SaveToStrings() {
        return GetStateArray();
    }

    /// <summary>
    /// Resetting first gives any variable missing from the saved strings its default value rather
    /// than the previous profile's value.
    /// </summary>
    public void LoadFromStrings(string[] strings) {
        ResetState();
        LoadStateArray(strings);
    }
}
