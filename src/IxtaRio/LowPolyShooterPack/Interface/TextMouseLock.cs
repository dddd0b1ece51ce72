/*
 * On each Tick, shows whether the player character reports the cursor as locked or unlocked.
 */
namespace IxtaRio.LowPolyShooterPack.Interface
{
    public class TextMouseLock : ElementText
    {
        #region UNITY

        protected override void Tick() => textMesh.text = "Cursor " + 
            (playerCharacter.IsCursorLocked() ? "Locked" : "Unlocked");

        #endregion
    }
}
