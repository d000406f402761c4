/// <summary>
/// Five mission kinds, numbered zero to four in declaration order.
/// </summary>
public enum MissionTypeId {
    ExtinguishFire,
    RescueCat,
    HeliFireFighting,
    HeliFireFightingTree,
    BoatFireFighting
}
