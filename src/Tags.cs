/// <summary>
/// String constants for the Unity tag names used to find objects.
/// </summary>
public class Tags
{
    public const string Canvas = "Canvas";
    public const string GlobalGameObject = "GlobalGameObject";
    public const string Boat = "Boat";
}
