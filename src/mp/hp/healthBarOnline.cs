namespace mp.hp
{
    /// <summary>
    /// MoveMentOnline's health bar: the same bar as the offline one.
    /// </summary>
    public class healthBarOnline : offline.hp.helthbar
    {
    }
}
