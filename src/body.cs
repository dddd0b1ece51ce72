/// <summary>
/// A shootable enemy part whose hits, via bodypart, damage and alert its enemy.
/// </summary>
public class body : bodypart
{
}
