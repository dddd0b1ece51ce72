/// <summary>
/// An enemy part that passes each hit through bodypart to its enemy.
/// </summary>
public class arm : bodypart
{
}
