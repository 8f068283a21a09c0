/*
 * Shows Unity log messages in an on-screen text window while this component is enabled. Each
 * message is appended as "Type:message" on its own line and reopens the window; the static
 * instance points to this component from Start until OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ublockly.Tool.DebugWindow
{
	public class UblocklyDebugLog : MonoBehaviour
	{
		public static UblocklyDebugLog instance = null;
		public GameObject window;
		public Text text;
		// Use this for initialization
		void Start ()
		{
            instance = this;
		}
		
		// Update is called once per frame
		void Update ()
		{
		
		}

        void OnDestroy()
        {
            // Clears the static reference only if no other instance has replaced it.
            if (instance == this)
            {
                instance = null;
            }
        }

        public void Clear()
        {
            text.text = "";
        }

		private static int CountLines(string str)
		{
			if (str == null) throw new System.ArgumentNullException("str");
			if (str == string.Empty) return 0;
			int index = -1;
			int count = 0;
			// Counts separators and adds one: "a" gives 1, and a string with two
			// Environment.NewLine separators gives 3.
			while (-1 != (index = str.IndexOf(System.Environment.NewLine, index + 1))) 
				count++;
			return count + 1;
		}

		public void Log(string log)
		{
			Show();
            text.text += log + "\n";
		}

        public void Hide()
        {
            window.SetActive(false);
        }

        public void Show()
        {
            window.SetActive(true);
        }

        void OnEnable()
        {
            // The subscription follows the enabled state, so a disabled component receives no
            // messages.
            Application.logMessageReceived += HandleLog;
        }

        void OnDisable()
        {
            Application.logMessageReceived -= HandleLog;
        }

        void HandleLog(string logString, string stackTrace, LogType type)
        {
            Log(type + ":" + logString);
        }
    }
}
