/*
 * Holds a list of allowed origin prefixes and a helper that checks whether a string starts with
 * any of them.
 */
using System;
using UnityEngine;

public class SecurityManager : MonoBehaviour {

    public string[] domainsAllowed = new string[] {
        "http://studio.example",
        "http://www.studio.example",
        "http://studiogames.example",
        "http://www.studiogames.example",
        "https://build.cloud.unity3d.com/",
    };

    void Start() {

        if (Application.isEditor) {
            return;
        }

    }

    /// <summary>
    /// Only the input is lowercased, so list entries must be lowercase to match; an empty list
    /// returns false.
    /// </summary>
    private static bool StringBeginsWithAny(string str, string[] arr) {
        str = str.ToLower();
        foreach (string check in arr) {
            if (str.StartsWith(check)) {
                return true;
            }
        }

        return false;
    }

}
