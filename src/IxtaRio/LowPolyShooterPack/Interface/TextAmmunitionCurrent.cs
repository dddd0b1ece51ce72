/*
 * Writes the weapon's current ammunition as culture-invariant text. When updateColor is set, it
 * also tints the text from emptyColor toward white by the ratio of current to total ammunition.
 */
using System.Globalization;
using UnityEngine;

namespace IxtaRio.LowPolyShooterPack.Interface
{
    public class TextAmmunitionCurrent : ElementText
    {
        #region FIELDS SERIALIZED

        [Header("Colors")]
        
        [Tooltip("Determines if the color of the text should changes as ammunition is fired.")]
        [SerializeField]
        private bool updateColor = true;
        
        [Tooltip("Determines how fast the color changes as the ammunition is fired.")]
        [SerializeField]
        private float emptySpeed = 1.5f;

        [Tooltip("Color used on this text when the player character has no ammunition.")]
        [SerializeField]
        private Color emptyColor = Color.red;

        #endregion
        #region METHODS

        protected override void Tick()
        {
            float currentAmmo = equippedWeapon.GetAmmunitionCurrent();
            float totalAmmo = equippedWeapon.GetAmmunitionTotal();

            textMesh.text = currentAmmo.ToString(CultureInfo.InvariantCulture);

            if (updateColor)
            {
                // Color.Lerp clamps the ratio to 0–1. With total 30 and emptySpeed 1.5, 10 rounds
                // give 0.5, halfway to white, and 20 or more give pure white.
                float value = currentAmmo / totalAmmo * emptySpeed;
                textMesh.color = Color.Lerp(emptyColor, Color.white, value);
            }
        }
        
        #endregion
    }
}
