/*
 * Records speech from the default microphone and sends it to speech recognition. Pressing Z starts
 * a recording. Pressing X stops it, converts the clip to 16-bit PCM and starts a recognition
 * coroutine that logs the first result. Start first begins fetching an access token, and both key
 * handlers share the recording through _clipRecord.
 */
using Wit.BaiduAip.Speech;
using UnityEngine;

public class AsrFunction : MonoBehaviour
{
    private AudioClip _clipRecord;
    private Asr _asr;
    void Start()
    {

        _asr = new Asr(string.Empty, string.Empty);
        StartCoroutine(_asr.GetAccessToken());
    }

    private void OnClickStartButton()
    {
        if (Microphone.devices.Length == 0)
        {
            Debug.LogError("未检测到麦克风设备");
            return;
        }
        // Uses the default device with no looping, for at most 30 seconds at 16000 Hz, so
        // recording ends by itself once the clip is full.
        _clipRecord = Microphone.Start(null, false, 30, 16000);
    }

    private void OnClickStopButton()
    {
        if (Microphone.devices.Length == 0)
        {
            Debug.LogError("未检测到麦克风设备");
            return;
        }
        Microphone.End(null);
        // Guards against a stop with no data; _clipRecord is null if start was never pressed.
        if (_clipRecord == null || _clipRecord.length == 0f)
        {
            Debug.Log("未识别到声音");
            return;
        }

        byte[] bytedata = Asr.ConvertAudioClipToPCM16(_clipRecord);
        StartCoroutine(_asr.Recognize(bytedata, (s) =>
        {
            if (s.result != null && s.result.Length > 0)
            {
                Debug.Log(s.result[0]);
            }
            else
            {
                Debug.Log("未识别到声音");
            }
        }));
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Z))
        {
            OnClickStartButton();
        }
        if (Input.GetKeyDown(KeyCode.X))
        {
            OnClickStopButton();
        }
    }
}
