using UnityEngine;
using UnityEngine.UI;

namespace Martian
{
    /// <summary>
    /// The game canvas: the chat line goes to Admin.processChatCmd, and the debug console
    /// (dbPanel) collects the log lines in dbLogTxt.
    /// </summary>
    public class CanvasGame : MonoBehaviour
    {
        public static CanvasGame s;

        public GameObject dbPanel;
        public Text dbLogTxt;
        public Text chatTxt;

        void Awake()
        {
            s = this;
        }

        void OnEnable()
        {
            Application.logMessageReceived += addLogLine;
        }

        void OnDisable()
        {
            Application.logMessageReceived -= addLogLine;
        }

        void addLogLine(string condition, string stackTrace, LogType type)
        {
            dbLogTxt.text += condition + "\n";
        }

        // Wired to the chat's send Button: hands the typed line over and clears it.
        public void sendChat()
        {
            Admin.s.processChatCmd(chatTxt.text.Trim());
            chatTxt.text = "";
        }
    }
}
