/*
 * Parses JSON with JsonUtility without throwing: a parse exception or a null result both yield a
 * freshly constructed T.
 */
using UnityEngine;

public class JsonDecoder {
    public static T FromJson<T> (string data) where T : new () {
        try {
            T decodedObject = JsonUtility.FromJson<T> (data);

            if (decodedObject != null) {
                return decodedObject;
            } else {
                return new T ();
            }
        } catch {
            return new T ();
        }
    }
}
