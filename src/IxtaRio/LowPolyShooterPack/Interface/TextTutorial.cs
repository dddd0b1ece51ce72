/*
 * Enables exactly one of two texts, the prompt or the full tutorial, according to the player
 * character's tutorial visibility.
 */
using TMPro;
using UnityEngine;

namespace IxtaRio.LowPolyShooterPack.Interface
{
    public class TextTutorial : ElementText
    {
        #region FIELDS SERIALIZED

        [Header("References")]
        
        [Tooltip("Tutorial prompt text.")]
        [SerializeField]
        private TextMeshProUGUI prompt;
        
        [Tooltip("Tutorial text.")]
        [SerializeField]
        private TextMeshProUGUI tutorial;

        #endregion

        #region UNITY FUNCTIONS

        protected override void Awake()
        {
            base.Awake();
            
            // Starts with the prompt shown and the tutorial hidden, so the texts are in a known
            // state before the first Tick reads the player character.
            prompt.enabled = true;
            tutorial.enabled = false;
        }

        protected override void Tick()
        {
            bool value = playerCharacter.IsTutorialTextVisible();

            prompt.enabled = !value;
            tutorial.enabled = value;
        }

        #endregion
    }
}
