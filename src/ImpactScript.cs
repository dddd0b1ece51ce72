/*
 * When spawned, plays one random impact clip and destroys its own game object after despawnTimer
 * seconds, 10 by default.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ImpactScript : MonoBehaviour
{
    [Header("Audio")]
    public AudioClip[] impactSounds;
    public AudioSource audioSource;

    [Header("Impact Despawn Timer")]
    public float despawnTimer = 10f;

    // Start is called before the first frame update
    void Start()
    {
        // The timer starts first, so the object is still removed even if the clip lookup below
        // throws because impactSounds is empty.
        StartCoroutine(DespawnTimer());
        //Play random sounds
        audioSource.clip = impactSounds[Random.Range(0, impactSounds.Length)];
        audioSource.Play();
    }


    IEnumerator DespawnTimer()
    {
        yield return new WaitForSeconds(despawnTimer);
        Destroy(gameObject);
    }
}
