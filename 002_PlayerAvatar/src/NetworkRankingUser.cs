/*
 * One ranking row parsed from JSON, matched to JSON keys by field name.
 */
using System;

[Serializable]
public class NetworkRankingUser {
    public string name;
    public int gender;
    public int profile;
    public int money;
    public int position;
}
