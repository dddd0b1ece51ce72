/*
 * Base for text elements. RequireComponent keeps a TextMeshProUGUI on the same GameObject, and
 * Awake caches it after base.Awake, so overriding subclasses must call base.Awake before using
 * textMesh.
 */
using TMPro;
using UnityEngine;

namespace IxtaRio.LowPolyShooterPack.Interface
{
    [RequireComponent(typeof(TextMeshProUGUI))]
    public abstract class ElementText : Element
    {
        #region FIELDS

        protected TextMeshProUGUI textMesh;

        #endregion
        #region UNITY FUNCTIONS
        protected override void Awake()
        {
            base.Awake();
            
            textMesh = GetComponent<TextMeshProUGUI>();
        }
        #endregion
    }
}
