/*
 * Draws a smoothed frame time and frame rate with IMGUI, and keeps the latest log messages for
 * display under a Debug toggle.
 */
using UnityEngine;
using System.Collections.Generic;

public class FPSDisplay : MonoBehaviour {
    private float deltaTime = 0.0f;
    public bool TFR = false;
    public bool UnUse = false;

    private GUIStyle style = new GUIStyle();
    private Rect rect;

    private List<string> _log = new List<string>();
    private bool EnableLog = false;

    void Awake() {
        if (TFR)
            Application.targetFrameRate = 60;
        if (UnUse) {
            Destroy(this);
        }

        Application.RegisterLogCallback(HandleLog);
        style.alignment = TextAnchor.UpperLeft;
        // Font size is 2% of screen height using integer division, e.g. a height of 1080 gives 21.
        style.fontSize = Screen.height * 2 / 100;
        style.normal.textColor = Color.white;

        int w = Screen.width, h = Screen.height;
        rect = new Rect(0, 0, w, h * 2 / 100);
    }

    void Update() {
        // Moves the average a tenth of the way toward the latest frame time, e.g. an average of
        // 0.016 and a 0.026 frame give 0.017.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    void OnGUI() {
        int w = Screen.width, h = Screen.height;

        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        // For 0.017 this reads "17.0 ms (59 fps)".
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);

        string log = string.Empty;
        foreach (var i in _log) {
            // The list is joined again on every OnGUI call.
            log += i;
        }

        EnableLog = GUI.Toggle(new Rect(200, 0, 100, 30), EnableLog, "Debug");

        if (EnableLog) {
            GUI.Label(new Rect(0, 40, w, h * 2 / 100), log, style);
        }
    }

    void OnDestroy() {
        Application.RegisterLogCallback(null);
    }

    public void HandleLog(string logString, string stackTrace, LogType logType) {
        string tit = string.Empty;
        if (logType == LogType.Error) {
            tit = "[ERROR]";
        } else if (logType == LogType.Warning) {
            tit = "[WARNING]";
        }

        // Removing before adding keeps at most 31 entries.
        if (_log.Count > 30)
            _log.RemoveAt(0);

        _log.Add(tit + logString + "\n");
    }
}
