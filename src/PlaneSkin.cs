/// <summary>
/// The value is the skin number: listPlane index is value - 1 and the price is 100 x value.
/// </summary>
public enum PlaneSkin {
    SKIN_1 = 1,
    SKIN_2 = 2,
    SKIN_3 = 3,
    SKIN_4 = 4,
    SKIN_5 = 5
}
