/*
 * Holds the scene's mission locations; Reset gives a new empty list when the component is reset in
 * the editor.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionLocationsController : MonoBehaviour {
    public List<MissionLocation> locations;

    private void Reset() {
        locations = new List<MissionLocation>();
    }
}
