/*
 * A debug cheat panel for the game. Update watches for the typed word CHEAT or a three-finger
 * gesture. Once cheats are on, it maps keys 1, 2 and backquote to cheat actions. OnGUI draws a
 * button column plus at most one sub-panel chosen by m_guiState: a state-variable editor, a state
 * dump loader and saver, a node teleporter, or a challenge-graph browser that can force challenges
 * complete. The static flags are shared by every instance. Showing and hiding must stay paired
 * because each adds or subtracts a SkippableLockout count.
 */
using UnityEngine;
using System.Collections.Generic;
public class Cheats : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance and any other class reading it see one flag; nothing in this class
    /// sets it back to false.
    /// </summary>
    public static bool m_cheatsEnabled = false;
    /// <summary>
    /// Change only through ShowCheatPanel and HideCheatPanel so the SkippableLockout count stays
    /// matched.
    /// </summary>
    public static bool m_showCheatPanel = false;
    
    protected string m_varFilter = string.Empty;
    protected Vector2 m_stateViewerScrollPos;
    protected string m_dumpName = string.Empty;
    protected Vector2 m_stateLoaderScrollPos;
    protected bool m_autoTeleport = true;
    protected string m_nodeName = string.Empty;
    protected string m_dagName = string.Empty;
    protected string m_dagLoc = string.Empty;
    protected string m_dagVar = string.Empty;
    protected Vector2 m_dagMasterScrollPos;
    /// <summary>
    /// A sorted snapshot rebuilt only when the State Editor opens; it is null before then, but the
    /// editor is never drawn before that refresh.
    /// </summary>
    protected List<StateVariable> m_stateVarList;
    /// <summary>
    /// Full paths of the .dmp files in Paths.GameAppDataPath, refreshed on opening the loader,
    /// after a delete and after a save.
    /// </summary>
    protected string[] m_stateDumps;
    /// <summary>
    /// Progress through the typed letters: 0 nothing matched, 4 means C, H, E and A were typed in
    /// order.
    /// </summary>
    protected int m_cheatCodeState;
    /// <summary>
    /// 0 is waiting for a start pose, 1 is pose recorded, 2 is panel opened by this gesture; it
    /// holds until the touch count changes.
    /// </summary>
    protected int m_touchCheatState;
    protected bool m_alwaysFullHints = false;
    protected Vector2 m_cheatPointA;
    protected Vector2 m_cheatPointB;
    protected CheatGUIState m_guiState = CheatGUIState.NONE;
    protected enum CheatGUIState
    {
        NONE,
        STATE_EDITOR,
        STATE_LOADER,
        TELEPORTER,
        DAGMASTER
    }

    protected void Awake()
    {
    }
    
    protected void Update()
    {
        if(!m_cheatsEnabled)
        {
            // A key advances the state only if it is the next letter; any other key partway
            // through resets to 0. For example, C, H, C ends at 0, not 1, because the second C
            // only reaches the reset branch.
            if(Input.GetKeyDown(KeyCode.C) && m_cheatCodeState == 0) m_cheatCodeState = 1;
            else if(Input.GetKeyDown(KeyCode.H) && m_cheatCodeState == 1) m_cheatCodeState = 2;
            else if(Input.GetKeyDown(KeyCode.E) && m_cheatCodeState == 2) m_cheatCodeState = 3;
            else if(Input.GetKeyDown(KeyCode.A) && m_cheatCodeState == 3) m_cheatCodeState = 4;
            else if(Input.GetKeyDown(KeyCode.T) && m_cheatCodeState == 4)
            {
                // Once this is true, the whole !m_cheatsEnabled block, including the touch
                // gesture, stops running.
                Debug.Log("Cheats Enabled. Your score will not be saved.");
                m_cheatsEnabled = true;
            }
            else if(Input.anyKeyDown && m_cheatCodeState > 0)
            {
                m_cheatCodeState = 0;
            }
                
            Touch[] touches = Input.touches;
            
            // Any touch count other than exactly 3 restarts the gesture, so lifting or adding a
            // finger cancels it.
            if(touches.Length != 3)
            {
                m_touchCheatState = 0;
            }
            else if(m_touchCheatState == 0)
            {
                // Start pose: A is the midpoint of touches 0 and 1, B is touch 2. It arms only if
                // they are at least 100 pixels apart.
                m_cheatPointA = (touches[0].position + touches[1].position) / 2;
                m_cheatPointB = touches[2].position;

                if(Vector2.Distance(m_cheatPointA, m_cheatPointB) >= 100)
                {
                    m_touchCheatState = 1;
                }
            }
            else if(m_touchCheatState == 1)
            {
                Vector2 pointA = (touches[0].position + touches[1].position) / 2;
                Vector2 pointB = touches[2].position;

                Vector2 vector1 = m_cheatPointB - m_cheatPointA;
                Vector2 vector2 = pointB - pointA;

                // Example: armed with A=(100,100) and B=(300,100), vector1 is (200,0) with length
                // 200. vector2 must be at least 170 long and at least 160 degrees from vector1.
                // (-190,10), about 190 long at about 177 degrees, opens the panel; (0,200) fails
                // the angle test and stays armed.
                if(vector2.magnitude < vector1.magnitude * 0.85f)
                {
                    m_touchCheatState = 1;
                }
                else if(Vector2.Angle(vector1, vector2) < 160)
                {
                    m_touchCheatState = 1;
                }
                else
                {
                    // Opens the panel without setting m_cheatsEnabled, so keys 1, 2 and backquote
                    // stay inactive. State 2 stops it reopening until the fingers change.
                    ShowCheatPanel();
                    m_touchCheatState = 2;
                }
            }
        }
            
        if(m_cheatsEnabled && Input.GetKeyDown(KeyCode.Alpha1))
        {
            // Key 1 tries both scene cheats; each acts only if its kind of scene is active.
            GetAllHiddenObjects();
            PlaceAllDetails();
        }
        
        if(m_cheatsEnabled && Input.GetKeyDown(KeyCode.Alpha2))
        {
            RefillHint();
        }
            
        if(m_cheatsEnabled && Input.GetKeyDown(KeyCode.BackQuote))
        {
            if(m_showCheatPanel) HideCheatPanel();
            else ShowCheatPanel();
        }
        
        // While the toggle is on, this refills the meter and calls the active puzzle's Cheat every
        // frame, the same work as RefillHint without its log line.
        if(m_alwaysFullHints)
        {
            HintStatus.Fullness = 1.0f;
            
            if(Puzzle.m_activePuzzle != null)
            {
                Puzzle.m_activePuzzle.Cheat();
            }
        }
    }
    
    protected void ShowCheatPanel()
    {
        // This guard stops a second Add for one showing, which would leave the lockout count one
        // too high after a single hide.
        if(m_showCheatPanel) return;
        m_showCheatPanel = true;
        SkippableLockout.Add();
    }

    protected void HideCheatPanel()
    {
        m_showCheatPanel = false;
        // Unguarded; callers here only reach it while the panel is shown, so each Subtract matches
        // an Add.
        SkippableLockout.Subtract();
    }

    protected void RefreshStateVarList()
    {
        // A fresh list, so variables created after the editor opens appear only after it is
        // reopened.
        m_stateVarList = new List<StateVariable>();
        
        m_stateVarList.AddRange(StateManager.AllVars());
        m_stateVarList.Sort(
            delegate(StateVariable x, StateVariable y) {return x.name.CompareTo(y.name);}
        );
    }
    
    protected void RefreshStateLoader()
    {
        m_stateDumps = System.IO.Directory.GetFiles(Paths.GameAppDataPath, "*.dmp");
    }

    protected void OnGUI()
    {
        if(m_showCheatPanel)
        {
            // Rects below are in the space set by SystemGUI.AdjustedMatrix; the button column is
            // 240 wide at x 784.
            GUI.matrix = SystemGUI.AdjustedMatrix;
            
            GUILayout.BeginArea(new Rect(784, 0, 240, 400));
            
            GUILayout.BeginVertical(GUI.skin.box);
            
            if(GUILayout.Button("Get all hidden objects", GUILayout.Height(36)))
            {
                GetAllHiddenObjects();
            }
            
            if(GUILayout.Button("Refill hint meter", GUILayout.Height(36)))
            {
                RefillHint();
            }
            
            m_alwaysFullHints = GUILayout.Toggle(m_alwaysFullHints, "Keep hint meter full", GUILayout.Height(36));
            
            // Each sub-panel button toggles: pressing the open one closes it, pressing another
            // switches. Only the editor and loader refresh their data, and only on opening.
            if(GUILayout.Button("State Editor", GUILayout.Height(36)))
            {
                if(m_guiState == CheatGUIState.STATE_EDITOR) m_guiState = CheatGUIState.NONE;
                else
                {
                    m_guiState = CheatGUIState.STATE_EDITOR;
                    RefreshStateVarList();
                }
            }
            
            if(GUILayout.Button("State Loader", GUILayout.Height(36)))
            {
                if(m_guiState == CheatGUIState.STATE_LOADER) m_guiState = CheatGUIState.NONE;
                else
                {
                    m_guiState = CheatGUIState.STATE_LOADER;
                    RefreshStateLoader();
                }
            }
            
            if(GUILayout.Button("Teleporter", GUILayout.Height(36)))
            {
                if(m_guiState == CheatGUIState.TELEPORTER) m_guiState = CheatGUIState.NONE;
                else
                {
                    m_guiState = CheatGUIState.TELEPORTER;
                }
            }
            
            if(GUILayout.Button("DAGMaster", GUILayout.Height(36)))
            {
                if(m_guiState == CheatGUIState.DAGMASTER) m_guiState = CheatGUIState.NONE;
                else
                {
                    m_guiState = CheatGUIState.DAGMASTER;
                }
            }
            
            if(GUILayout.Button("Reload Translations", GUILayout.Height(36)))
            {
                LocalText.LoadText();
            }
            
            if(GUILayout.Button("Close Panel", GUILayout.Height(36)))
            {
                // m_guiState is left as is, so the same sub-panel returns with its old data when
                // the panel is shown again.
                HideCheatPanel();
                HybridInput.SoakNextInputUp = true;
            }
            
            GUILayout.EndVertical();
            
            GUILayout.EndArea();
        }
        
        if(m_showCheatPanel && m_guiState == CheatGUIState.STATE_EDITOR)
        {
            GUILayout.BeginArea(new Rect(0, 0, 400, 600));
            
            GUILayout.BeginVertical(GUI.skin.box);
            
            m_stateViewerScrollPos = GUILayout.BeginScrollView(m_stateViewerScrollPos);
            
            GUILayout.BeginHorizontal();
            
            GUILayout.Label("Filter:");
            m_varFilter = GUILayout.TextField(m_varFilter, GUILayout.MinWidth(200));
            GUILayout.FlexibleSpace();
            
            GUILayout.EndHorizontal();
            
            int filtered = 0;
            
            foreach(StateVariable variable in m_stateVarList)
            {
                // Case-insensitive substring match; an empty filter matches every name. Hidden
                // entries are counted for the label below.
                if(!variable.name.ToLower().Contains(m_varFilter.ToLower()))
                {
                    filtered++;
                    continue;
                }
                
                GUILayout.BeginHorizontal();
                
                GUILayout.Label(variable.name);
                GUILayout.FlexibleSpace();
                
                // Runtime types are compared exactly, so a type other than these three shows only
                // its name.
                if(variable.GetType() == typeof(StateBool))
                {
                    StateBool boolVar = (StateBool)variable;
                    
                    bool oldVal = boolVar.Value;
                    bool newVal = GUILayout.Toggle(oldVal, string.Empty);
                    
                    // Writes only on change, so the setter is not hit on every GUI pass.
                    if(newVal != oldVal)
                    {
                        boolVar.Value = newVal;
                    }
                }
                else if(variable.GetType() == typeof(StateInt))
                {
                    StateInt intVar = (StateInt)variable;
                    
                    int oldVal = intVar.Value;
                    // The field is redrawn from the stored value each pass, so text that does not
                    // parse is dropped. Typing 12a into a field showing 12 fails TryParse, the
                    // value stays 12, and 12 reappears. An emptied field also fails.
                    string newValText = GUILayout.TextField(oldVal.ToString(), GUILayout.MinWidth(100));
                    
                    int newVal = oldVal;
                    
                    if(int.TryParse(newValText, out newVal) && newVal != oldVal)
                    {
                        intVar.Value = newVal;
                    }
                }
                else if(variable.GetType() == typeof(StateString))
                {
                    StateString stringVar = (StateString)variable;
                    
                    string oldVal = stringVar.Value;
                    string newVal = GUILayout.TextField(oldVal, GUILayout.MinWidth(100));
                    
                    if(oldVal != newVal)
                    {
                        stringVar.Value = newVal;
                    }
                }
                
                GUILayout.EndHorizontal();
            }
            
            if(filtered > 0) GUILayout.Label(filtered + " filtered variables");
            
            GUILayout.EndScrollView();
            
            GUILayout.EndVertical();
            
            GUILayout.EndArea();
        }
        
        if(m_showCheatPanel && m_guiState == CheatGUIState.STATE_LOADER)
        {
            GUILayout.BeginArea(new Rect(0, 0, 400, 300));
            
            GUILayout.BeginVertical(GUI.skin.box);
            
            m_stateLoaderScrollPos = GUILayout.BeginScrollView(m_stateLoaderScrollPos);
            
            // foreach reads the array once, so a delete that refreshes m_stateDumps only shows on
            // the next pass; the rest of this loop lists the old paths.
            foreach(string dumpPath in m_stateDumps)
            {
                GUILayout.BeginHorizontal();
                
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(dumpPath);
                
                if(GUILayout.Button(fileInfo.Name))
                {
                    // Each line of the file goes to LoadStateArray; with auto-teleport on, the
                    // node named by the loaded current-location value is then loaded.
                    StateManager.LoadStateArray(System.IO.File.ReadAllLines(dumpPath));
                    Debug.Log("Loaded State Array: " + fileInfo.Name);
                    
                    if(m_autoTeleport)
                    {
                        Node.LoadNode(StateManager.CurrentLocationVar().Value);
                    }
                }
                
                if(GUILayout.Button("Del", GUILayout.Width(36)))
                {
                    Debug.Log("Deleting State Array: " + fileInfo.Name);
                    System.IO.File.Delete(dumpPath);
                    
                    RefreshStateLoader();
                }
                
                GUILayout.EndHorizontal();
            }
            
            GUILayout.EndScrollView();
            
            GUILayout.BeginHorizontal();
            
            m_dumpName = GUILayout.TextField(m_dumpName);
            
            if(GUILayout.Button("Save"))
            {
                try
                {
                    // The name is appended directly to Paths.GameAppDataPath, so this relies on
                    // that path ending with a separator. Any exception shows FAILED in the name
                    // field; SAVED or FAILED then stays as the next default name.
                    System.IO.File.WriteAllLines(Paths.GameAppDataPath + m_dumpName + ".dmp", StateManager.GetStateArray());
                    m_dumpName = "SAVED";
                    
                    RefreshStateLoader();
                }
                catch
                {
                    m_dumpName = "FAILED";
                }
            }
            
            GUILayout.EndHorizontal();
            
            m_autoTeleport = GUILayout.Toggle(m_autoTeleport, "Auto-Teleport on Load");
            
            GUILayout.EndVertical();
            
            GUILayout.EndArea();
        }
        
        if(m_showCheatPanel && m_guiState == CheatGUIState.TELEPORTER)
        {
            GUILayout.BeginArea(new Rect(0, 0, 300, 100));
            
            GUILayout.BeginVertical(GUI.skin.box);
            
            m_nodeName = GUILayout.TextField(m_nodeName);
            
            if(GUILayout.Button("Load Node"))
            {
                Node.LoadNode(m_nodeName);
            }

            GUILayout.EndVertical();
            
            GUILayout.EndArea();
        }
        
        if(m_showCheatPanel && m_guiState == CheatGUIState.DAGMASTER)
        {
            GUILayout.BeginArea(new Rect(0, 0, 400, 600));
            
            GUILayout.BeginVertical(GUI.skin.box);
            
            GUILayout.BeginHorizontal();
                GUILayout.Label("Name Filter");
                m_dagName = GUILayout.TextField(m_dagName);
            GUILayout.EndHorizontal();
            
            GUILayout.BeginHorizontal();
                GUILayout.Label("Variable Filter");
                m_dagVar = GUILayout.TextField(m_dagVar);
            GUILayout.EndHorizontal();
            
            GUILayout.BeginHorizontal();
                GUILayout.Label("Location Filter");
                m_dagLoc = GUILayout.TextField(m_dagLoc);
                
                if(GUILayout.Button("HERE"))
                {
                    // Copies the current node's name into the location filter.
                    m_dagLoc = Node.CurrentNode.NodeName;
                }
            GUILayout.EndHorizontal();
            
            int filtered = 0;
            
            // A breadth-first walk from ChallengeGraph.Root, rebuilt every GUI pass. toProcess is
            // a FIFO queue, and processed keeps a node reached through several parents from being
            // listed twice.
            List<ChallengeNode> toProcess = new List<ChallengeNode>();
            List<ChallengeNode> processed = new List<ChallengeNode>();
            
            toProcess.Add(ChallengeGraph.Root);
            
            m_dagMasterScrollPos = GUILayout.BeginScrollView(m_dagMasterScrollPos);
            
            while(toProcess.Count > 0)
            {
                ChallengeNode handled = toProcess[0];
                toProcess.RemoveAt(0);
                
                if(processed.Contains(handled)) continue;

                processed.Add(handled);
                toProcess.AddRange(handled.Children);
                
                // Green is complete, yellow has its prerequisites done; any other node keeps the
                // white set at the end of each iteration.
                if(handled.Complete) GUI.color = Color.green;
                else if(handled.PrerequisitesComplete()) GUI.color = new Color(1f, 1f, 0f);
                
                bool skip = false;
                
                // Filters run as name, location, then variable, all case-insensitive substrings. A
                // non-empty location filter hides nodes with no location. A node with no Vars is
                // always hidden, even with an empty variable filter, since Exists over an empty
                // list is false.
                if(!handled.Name.ToLower().Contains(m_dagName.ToLower())) skip = true;
                
                else if(handled.Location == null && m_dagLoc.Length > 0) skip = true;
                
                else if(handled.Location != null && !handled.Location.ToLower().Contains(m_dagLoc.ToLower())) skip = true;
                
                else if(!handled.Vars.Exists(delegate(string s){return s.ToLower().Contains(m_dagVar.ToLower());})) skip = true;
                
                if(skip)
                {
                    filtered++;
                }
                else if(GUILayout.Button(handled.Name) && !handled.Complete)
                {
                    // Clicking an incomplete challenge completes it if its prerequisites are done.
                    // Otherwise it completes only the direct prerequisites, so the challenge
                    // itself needs another click. Complete ones ignore clicks.
                    if(handled.PrerequisitesComplete())
                    {
                        handled.ForceComplete();
                    }
                    else
                    {
                        foreach(ChallengeNode prerequisite in handled.Prerequisites)
                        {
                            prerequisite.ForceComplete();
                        }
                    }
                }
                
                GUI.color = Color.white;
            }
            
            GUILayout.EndScrollView();
            
            if(filtered > 0) GUILayout.Label(filtered + " filtered challenges");
            
            GUILayout.EndVertical();
            
            GUILayout.EndArea();
        }
    }

    protected void GetAllHiddenObjects()
    {
        Debug.Log("Cheated: Getting all hidden objects");
        
        // The log line appears even outside a hidden-object scene, where nothing else happens.
        if(HiddenObjectScene.InHiddenObjectScene())
        {
            HiddenObjectScene.GetAllObjects();
        }
    }
    
    protected void PlaceAllDetails()
    {
        Debug.Log("Cheated: Placing all details");
        
        if(DetailPlacementScene.InDetailPlacementScene())
        {
            DetailPlacementScene.PlaceAllDetails();
        }
    }
    
    protected void RefillHint()
    {
        Debug.Log("Cheated: Refilling Hint Meter");
        
        // Fills the meter and, if a puzzle is active, calls its Cheat.
        HintStatus.Fullness = 1.0f;
        
        if(Puzzle.m_activePuzzle != null)
        {
            Puzzle.m_activePuzzle.Cheat();
        }
    }
}
