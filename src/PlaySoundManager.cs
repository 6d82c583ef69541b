/*
 * Plays one clip at a time on this object's AudioSource, reached through the static Instance that
 * Awake sets.
 */
using UnityEngine;

public class PlaySoundManager : MonoBehaviour
{
    public static PlaySoundManager Instance;

    private AudioSource audioSource;

    private void Awake()
    {
        Instance = this;
        audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Plays Sound/{audioName}
    /// </summary>
    public void PlayAudio(string audioName)
    {
        // A new clip replaces the one playing.
        audioSource.clip = ResourceManager.Load<AudioClip>("Sound/" + audioName);
        audioSource.Play();
    }
}
