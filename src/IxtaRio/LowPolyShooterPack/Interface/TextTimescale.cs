/*
 * Shows Unity's current Time.timeScale as text, refreshed on each Tick of the element.
 */
using UnityEngine;

namespace IxtaRio.LowPolyShooterPack.Interface
{
    public class TextTimescale : ElementText
    {
        #region UNITY

        protected override void Tick() => textMesh.text = "Timescale : " + Time.timeScale;

        #endregion
    }
}
