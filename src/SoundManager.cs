using UnityEngine;

public class SoundManager : MonoBehaviour {
    public static SoundManager inst;

    public AudioClip land;
    public AudioClip jump;
    public AudioClip die;
    public AudioClip burn;
    public AudioClip breakWall;
    public AudioClip teleport;

    // Needed to avoid errors regarding uninitialized SoundManager
    public void Awake()
    {
        // The most recently awakened instance becomes the shared one used by other scripts;
        // the older one is destroyed, so only one song plays.
        if (inst) Destroy(inst.gameObject);
        inst = this;

        // Save between levels
        DontDestroyOnLoad(gameObject);
   }

    public void PlayLand()
    {
        audio.PlayOneShot(land, 0.5f);
    }

    public void PlayJump()
    {
        audio.PlayOneShot(jump, 0.9f);
    }

    public void PlayDie()
    {
        // Stops the background song before the death sounds; ResumeSong restarts it.
        audio.Stop();
        audio.PlayOneShot(die, 2.0f);
        audio.PlayOneShot(burn, 2.0f);
    }

    public void PlayBreakWall()
    {
        audio.PlayOneShot(breakWall, 0.5f);
    }

    public void PlayTeleport()
    {
        audio.PlayOneShot(teleport, 1.0f);
    }

    public void ResumeSong()
    {
        audio.Play();
    }
}
