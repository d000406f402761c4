using UnityEngine;

/// <summary>
/// A vehicle in the house: each character that boards shows the next seated figure.
/// </summary>
public class HouseVehicleController : MonoBehaviour {

    public GameObject[] seatedCharacters;

    private int _amountSeated;

    /// <summary>
    /// Seats stay empty until characters board.
    /// </summary>
    private void Awake() {
        foreach (var seatedCharacter in seatedCharacters) {
            seatedCharacter.SetActive(false);
        }
    }

    /// <summary>
    /// Boarding beyond the last seat shows nothing more.
    /// </summary>
    public void CharacterEnters() {
        if (_amountSeated < seatedCharacters.Length) {
            seatedCharacters[_amountSeated].SetActive(true);
        }
        _amountSeated++;
    }
}
