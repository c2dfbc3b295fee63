/*
 * The stored session state: unsent start and end records, log entries, the device's user info and
 * flags for what has reached the server.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using RalroRo.Helpers;
using RalroRo.Tools.MySQL;
using LitJson;

[Serializable]
public class SessionHistory
{
    public bool SessionUserInfoSent;

    public bool UserIdSent;

    public List<Session> Sessions = new List<Session>();

    public List<SessionInfo> SessionInfos = new List<SessionInfo>();

    public SessionUserInfo UserInfo;
}
