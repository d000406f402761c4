using System.Collections.Generic;

/// <summary>
/// The house's alert state, how many staff still have to board, and rooms opened for this visit.
/// </summary>
public class House {
    public enum State {
        Idle,
        AlertAnsweringPhone,
        Alert,
        ReadyForMissionLaunch
    }

    public State state;
    public int amountCharactersBusy;
    public List<string> extraUnlockedRooms = new List<string>();
}
