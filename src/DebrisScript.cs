/*
 * Plays a random clip from debrisSounds on the assigned AudioSource whenever a collision's
 * relative speed is above 50.
 */
using UnityEngine;

public class DebrisScript : MonoBehaviour
{
    [Header("Audio")]
    public AudioClip[] debrisSounds;
    public AudioSource audioSource;
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.relativeVelocity.magnitude > 50)         
        {
            audioSource.clip = debrisSounds[Random.Range(0, debrisSounds.Length)];
            audioSource.Play();
        }
    }
}
