/*
 * Checks user login against the local server. Login authenticates once and keeps the id the server
 * returns. With the session handler hooked, that id is sent as CyritiaID. A later run returns the
 * stored user without authenticating again. A refused or unreachable authenticate calls only the
 * error callback and stores nothing. A Facebook login with an id another user holds switches to
 * that user.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class UserTests : ServerTest
{
    [Fact]
    public void LoginStoresTheServersUserIdAndALaterLoginDoesNotAuthenticateAgain()
    {
        SessionManager.StartSession();
        UserManager.OnAuthenticateComplete += SessionManager.HandleAuthenticateComplete;
        User user = null;

        UserManager.Login(u => user = u);
        RunUntilAnswered();
        // The first user on empty server tables gets id 1.
        Assert.Equal(1, user.ID);
        Assert.Equal(1, StorageManager.Data<SessionHistory>().UserInfo.CyritiaID);
        Assert.Contains("\"CyritiaID\":1", GameServer.Received("UserInfo")[0]);

        NewProcess();
        user = null;
        UserManager.Login(u => user = u);
        // There is no RunUntilAnswered here: the stored user comes back at once, with no request
        // sent.
        Assert.Equal(1, user.ID);
        Assert.Single(GameServer.Received("Authenticate"));
    }

    [Fact]
    public void AFailedAuthenticateCallsTheErrorCallbackAndStoresNothing()
    {
        User refused = null;

        // The server refuses an id it does not know; the error callback gets a user whose ID is
        // -1.
        UserManager.Authenticate(new User { ID = 42 }, u => Assert.Fail("authenticated"), u => refused = u);
        RunUntilAnswered();
        Assert.Equal(-1, refused.ID);
        Assert.False(File.Exists(StorageManager.GetFileName(typeof(User))));
        Assert.Empty(GameServer.Received("UserInfo"));

        // Without the server the error callback gets no user.
        GameServer.Stop();
        bool failed = false;
        // With the server stopped, the error callback receives null instead of a user.
        UserManager.Authenticate(new User(), u => Assert.Fail("authenticated"), u => failed = u == null);
        RunUntilAnswered();
        Assert.True(failed);
    }

    [Fact]
    public void AFacebookLoginWithAnIdAnotherUserHasSwitchesToThatUser()
    {
        UserManager.Login();
        RunUntilAnswered();
        FB.TestAcceptLogin("fb-1");
        FacebookManager.Login();
        RunUntilAnswered();

        // Without the user file, the next Login registers a second user with id 2, while fb-1
        // stays tied to user 1.
        File.Delete(StorageManager.GetFileName(typeof(User)));
        NewProcess();
        SessionManager.StartSession();
        SessionManager.Synchronize();
        UserManager.OnUpdateFacebook += SessionManager.HandleFacebookUpdate;
        bool raised = false;
        FacebookManager.OnFacebookLogin += () => raised = true;
        UserManager.Login();
        RunUntilAnswered();
        Assert.Equal(2, StorageManager.Data<User>().ID);

        FacebookManager.Login();
        RunUntilAnswered();
        Assert.True(raised);
        // Logging in to Facebook as fb-1 switches the stored user back to id 1 and sends that id
        // as CyritiaID.
        Assert.Equal(1, StorageManager.Data<User>().ID);
        Assert.Equal("fb-1", StorageManager.Data<User>().FBID);
        Assert.Contains("\"CyritiaID\":1", GameServer.Received("SessionUpdateCyritiaId")[0]);
    }
}
