/*
 * Passes a recorded video path to native iOS code, which saves it to the photo album.
 */
using UnityEngine;
using System.Runtime.InteropServices;

//与ios交互类
public class UnitySendMessageToIOS:MonoBehaviour
{
    [DllImport("__Internal", EntryPoint = "_SaveVideo")]
    private static extern void _SaveVideo(string path);

    //保存录像路径到相册
    public static void SentVideoPathToIOS(string path) {
        // The call is skipped only in the macOS editor.
        if (Application.platform!=RuntimePlatform.OSXEditor) 
        {
            _SaveVideo(path);
        }
    }
}
