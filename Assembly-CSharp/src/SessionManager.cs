/*
 * Records session starts, ends and log events in a SessionHistory saved through StorageManager,
 * and sends them to the server. StartSession first sends what earlier runs left, then adds a start
 * record and the device's user info, and EndSession adds or refreshes one end record per run. Each
 * change is saved at once. Synchronize posts every unsent item, marks it synced once the server
 * accepts it, and deletes synced items on its next run. The two Handle methods keep the stored
 * server user ID current and resend it once the user info has already reached the server.
 */
using UnityEngine;
using System;
using RalroRo.Extensions;
using RalroRo.Helpers;

public static class SessionManager
{
    /// <summary>
    /// A new GUID per process run; every Session and SessionInfo built in this run carries it.
    /// </summary>
    public static string SessionId = Guid.NewGuid().ToString();

    static SessionHistory sessionHistory;

    static SessionHistory History
    {
        get
        {
            // Loaded from storage on first use and then kept in memory; the POST callbacks change
            // this same object before Save.
            return sessionHistory ?? (sessionHistory = StorageManager.Data<SessionHistory>());
        }
    }

    public static string GetSessionUrl()
    {
        return string.Format("{0}/crud.php?operation=Session", URLHelper.BaseGamesURLWithBundle);
    }

    public static string GetSessionInfoUrl()
    {
        return string.Format("{0}/crud.php?operation=SessionInfo", URLHelper.BaseGamesURLWithBundle);
    }

    public static string GetSessionUserInfoUrl()
    {
        return string.Format("{0}/crud.php?operation=SessionUserInfo", URLHelper.BaseGamesURLWithBundle);
    }

    public static string GetSessionUpdateCyritiaIdUrl()
    {
        return string.Format("{0}/crud.php?operation=SessionUpdateCyritiaId", URLHelper.BaseGamesURLWithBundle);
    }

    public static void StartSession()
    {
        // Runs before the new records are added, so this call sends only data left by earlier
        // runs.
        Synchronize();

        Session session = new Session();

        History.Sessions.Add(session);

        // The user info is created only once per device history: not after it has been sent, and
        // not while one is waiting to be sent.
        if (!History.SessionUserInfoSent && History.UserInfo == null)
        {
            History.UserInfo = new SessionUserInfo();
        }

        EndSession();
    }

    /// <summary>
    /// The end record of this run. The first EndSession adds it; later calls only move its
    /// timestamp, so it marks the latest activity.
    /// </summary>
    static Session sessionEnd;

    public static void EndSession()
    {
        if (sessionEnd == null)
        {
            sessionEnd = new Session { Type = SessionTypes.TYPE_END };

            History.Sessions.Add(sessionEnd);
        }
        else
        {
            sessionEnd.TimeStamp = DateHelper.GetTimeStamp();
        }

        Save();
    }

    public static void LogEvent(string description)
    {
        History.SessionInfos.Add(new SessionInfo { Description = description });

        // Refreshing the end record makes each logged event count as session activity.
        EndSession();
    }

    public static void Save()
    {
        StorageManager.Save(typeof(SessionHistory));
    }

    public static void Synchronize()
    {
        if (!NetworkManager.IsInternetAvailable())
        {
            return;
        }

        if (LogManager.Enabled(LogManager.LogType.Session))
        {
            Debug.Log("SessionManager: Synchronize");
        }

        // Items marked synced on an earlier run are deleted here, before the remaining ones are
        // posted again.
        History.Sessions.RemoveAll(item => item.Synced);

        History.SessionInfos.RemoveAll(item => item.Synced);

        for (int i = 0; i < History.Sessions.Count; i++)
        {
            if (!History.Sessions[i].Synced)
            {
                Session session = History.Sessions[i];

                // Marked synced once the server has taken it; a failed POST is sent again at the
                // next sync.
                NetworkManager.POST(GetSessionUrl(), session.ToJson<Session>(), () => { session.Synced = true; Save(); }, () => { });
            }
        }

        for (int i = 0; i < History.SessionInfos.Count; i++)
        {
            if (!History.SessionInfos[i].Synced)
            {
                SessionInfo info = History.SessionInfos[i];

                NetworkManager.POST(GetSessionInfoUrl(), info.ToJson<SessionInfo>(), () => { info.Synced = true; Save(); }, () => { });
            }
        }

        if (History.UserInfo != null && !History.UserInfo.Synced)
        {
            NetworkManager.POST(GetSessionUserInfoUrl(), History.UserInfo.ToJson<SessionUserInfo>(), () =>
            {
                History.UserInfo.Synced = true;

                History.SessionUserInfoSent = true;
                Save();
            }, () => { });
        }

        Save();
    }

    public static void HandleAuthenticateComplete(User user)
    {
        if (LogManager.Enabled(LogManager.LogType.Event))
        {
            Debug.Log(string.Format("SessionManager: HandleAuthenticateComplete: Old: {0}, New: {1}", History.UserInfo.CyritiaID, user.ID));
        }

        // Nothing changes and nothing is saved when the ID is already current.
        if (History.UserInfo.CyritiaID == user.ID)
        {
            return;
        }

        History.UserInfo.CyritiaID = user.ID;

        // Not yet synced means the new ID goes out with the first user info POST, so only a synced
        // record needs the update call.
        if (History.UserInfo.Synced)
        {
            NetworkManager.POST(GetSessionUpdateCyritiaIdUrl(), History.UserInfo.ToJson<SessionUserInfo>(), false);
        }

        Save();
    }

    public static void HandleFacebookUpdate(UpdateInfo info)
    {
        if (LogManager.Enabled(LogManager.LogType.Event))
        {
            Debug.Log(string.Format("SessionManager: HandleFacebookUpdate: Old: {0}, New: {1}", History.UserInfo.CyritiaID, info.ServerID));
        }

        if (History.UserInfo.CyritiaID == info.ServerID)
        {
            return;
        }

        History.UserInfo.CyritiaID = info.ServerID;

        // After a Facebook update, the server is told only when the Facebook user actually
        // changed; the stored ID is updated either way.
        if (History.UserInfo.Synced && info.Code == UpdateInfoCode.Facebook_ChangedUser)
        {
            NetworkManager.POST(GetSessionUpdateCyritiaIdUrl(), History.UserInfo.ToJson<SessionUserInfo>(), false);
        }

        Save();
    }
}
