/*
 * Turns a Color into a bracketed six-digit hex tag, e.g. (1, 0.5, 0) gives "[ff7f00]".
 */
using UnityEngine;
using System;

public static class ColorUtil {
    public static string ParseToHexStr(this Color t) {
        // Components are truncated, not rounded.
        string r = Convert.ToString((int)(t.r * 255), 16).PadLeft(2, '0');
        string g = Convert.ToString((int)(t.g * 255), 16).PadLeft(2, '0');
        string b = Convert.ToString((int)(t.b * 255), 16).PadLeft(2, '0');

        return "[" + r + g + b + "]";
    }
}
