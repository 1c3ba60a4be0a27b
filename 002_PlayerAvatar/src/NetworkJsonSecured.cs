/*
 * Base payload whose CreateSecureString fills the hash field s.
 */
using System;
[Serializable]
public abstract class NetworkJsonSecured : NetworkJson {
    public string s;
    public abstract void CreateSecureString();
    public string date = DateTime.Now.Millisecond.ToString ();
}
