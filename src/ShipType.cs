/// <summary>
/// The four ship kinds; their order sets the hangar's array indices and positions.
/// </summary>
public enum ShipType
{
    Corvette,
    Shooner,
    Drakar,
    Frigate
}
