/// <summary>
/// Names each sound effect, ambience loop and music track that can be played.
/// </summary>
public enum AudioId {
    Berlin_Fire_Loop1,
    BossAnsweringPhone,
    BossScreaming,
    FireBurning,
    FireBurningStart,
    Hamburg_Fire_Loop1,
    HelicopterAccelerate,
    MusicHouse01,
    StaffSlidesDown,
    TelephonePickUp,
    TruckDoorClose,
    UIButtonClickedStandard,
    UICollectionComplete,
    UICollectionSuccess,
    WaterHoseSpraying
}
