/*
 * Shows this sprite only while the current hint challenge's location matches a configured prefix
 * or exact name and isn't excepted, and then pulses its brightness; Update re-runs OnEnable's
 * check whenever HintDisplay.CurrentChallenge changes.
 */
using UnityEngine;
using System;

public class MapHint : MonoBehaviour {
    public string[] m_prefixes ;
    public string[] m_including;
    public string[] m_except   ;
    
    protected bool            m_animate         ;
    protected ChallengeNode   m_currentChallenge;
    
    protected void OnEnable() {
        this.m_currentChallenge = HintDisplay.CurrentChallenge;
        if         (this.m_currentChallenge == null                                ){
            this.renderer.enabled = false;
            this.m_animate        = false;
        }else {
            string hintLoc = this.m_currentChallenge.Location;
            // With prefixes {"Cave"} and except {"Cave2"}, "Cave1" shows and "Cave2" stays hidden.
            if     ((Array.Exists(this.m_prefixes  , s => { return hintLoc.StartsWith(s); } ) ||
                     Array.Exists(this.m_including , s => { return hintLoc       == s; } )) &&
                !    Array.Exists(this.m_except    , s => { return hintLoc       == s; } )){
                this.renderer.enabled = true ;
                this.GetComponent<Sprite>().SyncWithAtlas();
                this.m_animate        = true ;
                // Applies the pulsing color at once instead of waiting a frame.
                this.Update();
            }else        { 
                this.renderer.enabled = false;
                this.m_animate        = false;
            }
        }
    }
    
    protected void Update() {
        if (HintDisplay.CurrentChallenge != m_currentChallenge) {
            this.OnEnable();
        }
        if(this.m_animate) {
            // PingPong(Time.time, 1) rises 0→1 then falls over two seconds, so the tint swings
            // between 0.1 and 0.4 white.
            this.renderer.material.color = Color.Lerp(Color.white*0.1f, Color.white*0.4f, Mathf.PingPong(Time.time, 1f));
        }
    }
}
