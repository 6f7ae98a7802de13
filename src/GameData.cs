/// <summary>
/// Has no members; DataManager keeps one instance in its data field.
/// </summary>
public class GameData
{
}
