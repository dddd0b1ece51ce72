/*
 * Writes the equipped weapon's total ammunition on each Tick, formatted with the invariant culture
 * so the digits don't depend on locale.
 */
using System.Globalization;

namespace IxtaRio.LowPolyShooterPack.Interface
{
    public class TextAmmunitionTotal : ElementText
    {
        #region METHODS

        protected override void Tick()
        {
            float value = equippedWeapon.GetAmmunitionTotal();
            textMesh.text = value.ToString(CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
