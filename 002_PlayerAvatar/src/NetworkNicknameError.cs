/*
 * Reports a nickname problem when the server flags the name as bad or as taken.
 */
using System;

using UnityEngine;

[Serializable]
public class NetworkNicknameError {
    public bool is_bad;
    public bool is_taken;

    public bool IsNicknameError () {
        return is_bad || is_taken;
    }
}
