/*
 * Scales the crosshair's RectTransform toward full size or zero, depending on whether the player
 * character reports it visible, and keeps its child objects active only while that scale is above
 * minimumScale.
 */
using UnityEngine;

namespace IxtaRio.LowPolyShooterPack.Interface
{
    public class Crosshair : Element
    {
        #region FIELDS

        private new RectTransform transform;

        #region Animation

        private float current = 1.0f;
        private float target = 1.0f;

        #endregion

        #endregion
        #region FIELDS SERIALIZED

        [Header("Settings")]

        [Tooltip("Visibility changing smoothness.")]
        [SerializeField]
        private float smoothing = 8.0f;

        [Tooltip("Minimum scale the Crosshair needs in order to be visible. Useful to avoid weird tiny images.")]
        [SerializeField]
        private float minimumScale = 0.15f;

        #endregion
        #region UNITY FUNCTIONS
        protected override void Awake()
        {
            base.Awake();

            transform = GetComponent<RectTransform>();
        }

        protected override void Tick()
        {
            bool visible = playerCharacter.IsCrosshairVisible();

            target = visible ? 1.0f : 0.0f;
            // Lerp covers deltaTime × smoothing of the remaining gap per Tick. With smoothing 8 at
            // 60 fps that is about 13%, so hiding goes 1 → 0.87 → 0.75, and a fraction of 1 or
            // more snaps straight to target.
            current = Mathf.Lerp(current, target, Time.deltaTime * smoothing);

            this.transform.localScale = Vector3.one * current;

            for (int i = 0; i < transform.childCount; i++)
                transform.GetChild(i).gameObject.SetActive(current > minimumScale);
        }

        #endregion
    }
}
