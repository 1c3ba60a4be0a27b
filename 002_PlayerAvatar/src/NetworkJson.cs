/*
 * JSON shape for a request carrying a user id and an iOS flag.
 */
using System;

using UnityEngine;

[Serializable]
public class NetworkJson {
    public string user_id;
    public bool ios;
}
