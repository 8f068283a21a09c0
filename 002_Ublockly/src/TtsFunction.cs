/*
 * Speaks text through an AudioSource and reports the end of playback through a stored callback.
 * New text is synthesized in a coroutine that plays the clip and schedules PlayOver after the
 * clip's length, while the last text is replayed from its clip.
 */
using UnityEngine;
using Wit.BaiduAip.Speech;

public class TtsFunction : MonoBehaviour
{
    public  delegate void AudioPlayeOver();
    AudioPlayeOver _audioPlayeOver;
    Tts _asr;
    AudioSource _audioSource;

    string lastText = string.Empty;

    public void PlayAudioByText(string text,AudioPlayeOver audioPlayeOver,Wit.BaiduAip.Speech.Tts.Pronouncer pronouncer)
    {
        if (lastText == text && _audioSource != null && _audioSource.clip != null)
        {
            _audioSource.Play();
            // Invoke takes the delay in seconds, so PlayOver fires when the replayed clip ends.
            Invoke("PlayOver",_audioSource.clip.length);
        }
        else
        {
            _asr = new Tts(string.Empty, string.Empty);
            _audioSource = gameObject.AddComponent<AudioSource>();
            // Cancels any PlayOver still pending from an earlier clip so that its timer does not
            // fire during the new one.
            CancelInvoke("PlayOver");
            _audioPlayeOver = audioPlayeOver;
            StartCoroutine(_asr.Synthesis(text, (s) =>
            {
                if (_audioSource == null)
                {
                    Debug.Log("AudioSourceIsNull!");
                    return;
                }
                if (s.Success)
                {
                    _audioSource.clip = s.clip;
                    _audioSource.Play();
                    if (s.clip.length > 0)
                    {
                        Invoke("PlayOver", s.clip.length);
                    }
                    else
                    {                    
                        // A zero-length clip has nothing to wait for, so completion is reported at
                        // once.
                        PlayOver();
                    }
                }
                else
                {
                    Debug.Log("Error" + s.err_msg);
                    PlayOver();
                }
            },5,5,5,pronouncer));
            // Set before synthesis finishes; a repeat call made before the clip is assigned
            // requests synthesis again.
            lastText = text;
        }
    }

    public void PlayOver()
    {
        if (_audioPlayeOver == null)
        {
            return;
        }
        _audioPlayeOver();
    }
}
