// Stand-in of the Baidu speech wrapper (Wit.BaiduAip.Speech: Tts, Asr): a plain stand-in, no network: synthesis gives a silent clip as long as the text takes to say, recognition answers that the service is unreachable.
using System;
using System.Collections;
using UnityEngine;

namespace Wit.BaiduAip.Speech
{
    /// <summary>语音合成的回答.</summary>
    public class TtsResponse
    {
        public bool Success;
        public string err_msg;
        public AudioClip clip;
    }

    /// <summary>语音识别的回答 (出错时 result 为 null).</summary>
    public class AsrResponse
    {
        public int err_no;
        public string err_msg;
        public string[] result;
    }

    /// <summary>语音合成. 不联网: 每个字念四分之一秒, 给一段这么长的静音.</summary>
    public class Tts
    {
        public enum Pronouncer { Female, Male }

        const int Frequency = 16000;
        const float SecondsPerChar = 0.25f;

        public Tts(string apiKey, string secretKey) { }

        /// <summary>下一帧回答 (像一次网络请求).</summary>
        public IEnumerator Synthesis(string text, Action<TtsResponse> callback, int speed, int pit, int vol, Pronouncer per)
        {
            yield return null;
            int samples = (int)((text ?? "").Length * SecondsPerChar * Frequency);
            callback(new TtsResponse { Success = true, clip = AudioClip.Create("tts", samples, 1, Frequency, false) });
        }
    }

    /// <summary>语音识别. 不联网: 取令牌和识别都答服务连不上.</summary>
    public class Asr
    {
        const string Unreachable = "语音服务连不上 (speech service unreachable)";

        public Asr(string apiKey, string secretKey) { }

        public IEnumerator GetAccessToken()
        {
            yield return null;
            Debug.LogError("取语音令牌失败: " + Unreachable);
        }

        public IEnumerator Recognize(byte[] data, Action<AsrResponse> callback)
        {
            yield return null;
            Debug.LogError("语音识别失败: " + Unreachable);
            callback(new AsrResponse { err_no = -1, err_msg = Unreachable });
        }

        /// <summary>片段的 16 位 PCM: 每个采样两个字节 (静音片段全是 0).</summary>
        public static byte[] ConvertAudioClipToPCM16(AudioClip clip)
        {
            return new byte[clip.samples * clip.channels * 2];
        }
    }
}
