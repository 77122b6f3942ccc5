/*
 * Mirrors Unity log messages into a scrolling NGUI label when DebugActive is set, and colours each
 * line by log type. The text lives in the static myLog, so all instances share it.
 */
using UnityEngine;

public class DebugLog : MonoBehaviour {
    private string output = string.Empty;
    private string stack = string.Empty;

    private int logCount = 0;
    private int ErrorCount = 0;
    private int ExceptionCount = 0;

    public UILabel logText;
    public UIScrollBar scrollBar;
    public UIScrollView scrollView;

    public bool DebugActive = false;

    // Use this for initialization
    void Start() {
        if (DebugActive) {
            // DontDestroyOnLoad keeps the panel and its callback alive across scene loads.
            Application.RegisterLogCallback(HandleLog);
            DontDestroyOnLoad(this.gameObject);
        } else {
            Application.RegisterLogCallback(null);
        }
    }

    void Update() {

    }

    public static string myLog;

    private System.IO.StreamWriter fileWriter;

    //Function to Display the Logs 
    public void HandleLog(string logString, string stackTrace, LogType logType) {
        // The parity of each Toggle count works as an on/off switch: one press hides errors and a
        // second press shows them again. Warnings are never hidden.
        if (ErrorCount % 2 != 0 && logType == LogType.Error) {
            return;
        }

        if (ExceptionCount % 2 != 0 && logType == LogType.Exception) {
            return;
        }

        if (logCount % 2 != 0 && logType == LogType.Log) {
            return;
        }

        string c = "[FFFFFF]";
        if (logType == LogType.Log) {
            c = "[FFFFFF]";
        } else if (logType == LogType.Exception) {
            c = "[FF0000]";
        } else if (logType == LogType.Error) {
            c = "[FF0000]";
        } else if (logType == LogType.Warning) {
            c = "[FFFF00]";
        }

        output = logString;
        stack = stackTrace;

        myLog = myLog + "\n" + c + output;

        // Past 18000 characters the whole log is dropped at once rather than trimmed.
        if (myLog.Length > 18000) {
            myLog = string.Empty;
        }

        logText.text = myLog;

        scrollView.ResetPosition();
        // Moves the scroll bar to its end after the view is reset.
        scrollBar.value = 1;
    }

    public void ToggleError() {
        ++ErrorCount;
    }

    public void ToggleException() {
        ++ExceptionCount;
    }

    public void ToggleLog() {
        ++logCount;
    }

    public void LogClear() {
        myLog = string.Empty;
        logText.text = myLog;
        scrollView.ResetPosition();
    }

}
