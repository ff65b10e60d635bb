/// <summary>
/// Values 0 to 3 in this order; a default value reads as Bottom.
/// </summary>
public enum ActorSeatType
{
    Bottom,
    Left,
    Top,
    Right
}
