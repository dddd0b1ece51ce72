/// <summary>
/// Adds nothing to bodypart: hits here lower the enemy's hp and alert it.
/// </summary>
public class upperbody : bodypart
{
}
