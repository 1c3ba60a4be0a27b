/*
 * Describes one queued HTTP call: the body text, the receiver to notify, and the type that selects
 * the URL.
 */
using System;

using UnityEngine;

[Serializable]
public class HttpRequest {
    public string data = "";

    public INetworkReciver sender;

    public HttpRequestType requestType;

    public override bool Equals (object obj) {
        if (obj == null) {
            return false;
        }

        HttpRequest other = obj as HttpRequest;

        if (other == null) {
            return false;
        }

        // Sender is compared by reference, while type and body are compared by value.
        return sender == other.sender && requestType == other.requestType && data == other.data;
    }

    public override int GetHashCode () {
        return data.GetHashCode () + sender.GetHashCode () + requestType.GetHashCode ();
    }
}
