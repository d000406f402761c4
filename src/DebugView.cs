/*
 * Debug view whose only action deletes every saved PlayerPrefs key.
 */
using UnityEngine;


using strange.extensions.mediation.impl;

public class DebugView: View {
	public DebugView() {}
    
    public void ClearPlayerPrefs() {
        PlayerPrefs.DeleteAll();
    }
}
