/// <summary>
/// Grid cell contents in blocks of hundreds (cubers, one-sided cubers, goals), each block ordered
/// Red, Blue, Green, Yellow.
/// </summary>
public enum GridObjectType
{
    None = 0,
    Brick = 1,
    CuberRed = 100,
    CuberBlue,
    CuberGreen,
    CuberYellow,
    CuberRedOneSided = 200,
    CuberBlueOneSided,
    CuberGreenOneSided,
    CuberYellowOneSided,
    GoalRed = 300,
    GoalBlue,
    GoalGreen,
    GoalYellow
}
