/*
 * Plays the car's engine sound with pitch following the VehicleController's RPM. Playback is gated
 * each frame by the "sound" player preference and by Pause.soundCont.
 */
using UnityEngine;

public class EngineAudio : MonoBehaviour
{
	VehicleController controller;
	AudioSource audioSource;
    bool audioOn;

    void Start()
    {
        controller = GetComponent<VehicleController>();
        audioSource = GetComponent<AudioSource>();

        if (audioSource == null)
        {
            Debug.Log("No audio please add one");
        }
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            audioOn = true;
        } else
        {
            audioOn = false;
            if (audioSource != null && audioSource.isPlaying)
            {
                audioSource.Stop();
            }
        }
    }

	void Update () 
	{

        if (audioSource != null && audioOn)
        {
            // RPM divided by 1500 and clamped to 0.7–1.5: 900 RPM gives 0.7, 1800 gives 1.2 and
            // 3000 gives 1.5.
            float pitch = Mathf.Clamp((controller.RPM / 1500), 0.7f, 1.5f);
            audioSource.pitch = pitch;
            // Volume climbs toward full at up to 10 per second.
            audioSource.volume = Mathf.MoveTowards(audioSource.volume, 1, Time.deltaTime * 10);
        }
        // The preference is reread every frame, so changing the sound setting takes effect while
        // running. When Pause.soundCont is 0, the source is stopped right after being started,
        // leaving it silent for that frame.
        if (audioSource != null && PlayerPrefs.GetInt("sound") == 1)
        {
            audioOn = true;
            if (!audioSource.isPlaying)
            {
                audioSource.Play();
            }
            if (Pause.soundCont == 0)
            {
                audioSource.Stop();
            }
        } else if (audioSource != null)
        {
            audioOn = false;
            if (audioSource.isPlaying)
            {
                audioSource.Stop();
            }
        }
    }
}
