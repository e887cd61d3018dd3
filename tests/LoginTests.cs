/*
 * Tests for the login flow, the splash, the backend test panel, `ClientApi` calls against a local
 * `BackendServer`, popups and small UI widgets. `Call` runs a callback-style client method and
 * steps up to five frames until one of its callbacks fires, and `Ok` also requires success. `Exec`
 * wraps `Host.Exec` and fails when the output reports a missing or inactive object, so a click on
 * a hidden control fails the test instead of doing nothing. UI tests check the state machine
 * through the names of its active panels and the camera through its parent and position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Backend;
using Example;
using Lanvano.Backend.Client;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using LoginState = LoginSceneStateMachine.LoginState;

public class LoginTests
{
    /// <summary>
    /// Where the camera ends after flying out once login or character creation finishes.
    /// </summary>
    static readonly Vector3 EndPoint = new Vector3(0f, 40f, -60f);

    static void StartLogin()
    {
        // Cleared first so saved state, such as the per-scene mixer toggle, does not carry over
        // from another test.
        PlayerPrefs.DeleteAll();
        Host.Start("login");
    }

    /// <summary>Runs one client call and steps frames until it answers.</summary>
    static (T result, ErrorResponse error) Call<T>(Action<Action<T>, Action<ErrorResponse>> call)
    {
        // Both callbacks set `answered`. On an error `result` keeps its default value, and on
        // success `error` stays null.
        bool answered = false;
        T result = default(T);
        ErrorResponse error = null;
        call(r => { result = r; answered = true; }, e => { error = e; answered = true; });
        // At most five frames; if neither callback has run by then, the assert below fails with a
        // message.
        for (int i = 0; i < 5 && !answered; i++)
            Engine.Step(1);
        Assert.True(answered, "the call was not answered");
        return (result, error);
    }

    static T Ok<T>(Action<Action<T>, Action<ErrorResponse>> call)
    {
        var answer = Call(call);
        // A refusal fails the test and puts the error's text in the failure message.
        Assert.True(answer.error == null, "refused: " + answer.error);
        return answer.result;
    }

    static void Register(string username, string password)
    {
        // Goes straight through the client, not the UI. A successful registration leaves the
        // client signed in as that user, which the signed-in refusal cases rely on.
        Ok<LocalUserResult>((ok, err) => ClientApi.RegisterUser(new RegisterUserRequest { Username = username, Password = password, Age = 10 }, ok, err));
    }

    static void Exec(params string[] commands)
    {
        foreach (string command in commands)
        {
            // Each command's output is checked before the next one runs, so the first missing or
            // inactive control stops the sequence.
            string output = Host.Exec(command);
            Assert.DoesNotContain("No object at", output);
            Assert.DoesNotContain("is not active", output);
        }
    }

    static void TypeLogin(string username, string password)
    {
        // Taps through the dialog to the login form, fills both fields, submits, and waits 0.2 s
        // for validation or the reply.
        Exec("click Canvas/TapToLogin/Tap", "click Canvas/LoginDialog/Login",
            "type Canvas/Login/Username " + username, "type Canvas/Login/Password " + password, "click Canvas/Login/Submit", "wait 0.2");
    }

    static void OpenRegister()
    {
        Exec("click Canvas/TapToLogin/Tap", "click Canvas/LoginDialog/Register");
    }

    static void TypeRegister(string username, string age, string password, string confirm)
    {
        // Sets the field text directly, not through typed input, before pressing Next.
        Host.Find("Canvas/Register/Username").GetComponent<InputField>().text = username;
        Host.Find("Canvas/Register/Age").GetComponent<InputField>().text = age;
        Host.Find("Canvas/Register/Password").GetComponent<InputField>().text = password;
        Host.Find("Canvas/Register/Confirm").GetComponent<InputField>().text = confirm;
        Exec("click Canvas/Register/Next", "wait 0.2");
    }

    static string[] ActivePanels()
    {
        // Names of the non-null state panels that are active, in `statePanels` order; an empty
        // array means no panel is showing.
        return LoginSceneStateMachine.Instance.statePanels.Where(p => p != null && p.activeSelf).Select(p => p.name).ToArray();
    }

    static Text PopupText()
    {
        GameObject popup = Host.Find("Canvas/MessagePopup(Clone)");
        // Returns null both when no message popup exists and when it is hidden, so `Assert.Null`
        // means "no message shown".
        return popup != null && popup.activeSelf ? popup.GetComponent<MessagePopup>().text : null;
    }

    static Camera SceneCamera()
    {
        return Camera.main;
    }

    [Fact]
    public void LoginWithTheBackendClearsThePopupsAndFliesTheCameraOut()
    {
        StartLogin();
        Register("alice", "secret1");
        // Help is opened first so the test can check that a successful login closes it.
        Exec("click Canvas/Help");

        TypeLogin("alice", "secret1");
        // Three seconds cover the fly-out; afterwards the camera has no parent and sits at
        // `EndPoint`.
        Exec("wait 3");

        Assert.False(Host.Find("Canvas/HelpPopup").activeSelf);
        Assert.Empty(ActivePanels());
        Assert.Null(SceneCamera().transform.parent);
        Assert.True(Vector3.Distance(EndPoint, SceneCamera().transform.position) < 0.01f);
    }

    [Theory]
    [InlineData("", "secret1", "Username")]
    [InlineData("al", "secret1", "Username")]
    [InlineData("alice", "", "Password")]
    [InlineData("alice", "short", "Password")]
    public void LoginWithAnInvalidFieldShowsItsErrorAndSendsNothing(string username, string password, string invalid)
    {
        StartLogin();

        TypeLogin(username, password);

        Assert.True(Host.Find("Canvas/Login/" + invalid + "/Error").activeSelf);
        Assert.Null(PopupText());
        Assert.Equal(new[] { "Login" }, ActivePanels());
    }

    [Fact]
    public void RefusedLoginShowsTheServersErrorAndStaysOnTheForm()
    {
        StartLogin();
        Register("alice", "secret1");

        TypeLogin("alice", "wrong-password");

        // The server's refusal text is shown in a popup. After OK and a 3 s wait, the camera has
        // not moved to `EndPoint`.
        Assert.Equal("Wrong username or password", PopupText().text);
        Exec("click \"Canvas/MessagePopup(Clone)/OK\"", "wait 3");
        Assert.Null(PopupText());
        Assert.Equal(new[] { "Login" }, ActivePanels());
        Assert.NotEqual(EndPoint, SceneCamera().transform.position);
    }

    [Fact]
    public void RegisterCreatesTheAccountAndHandsTheDetailsToCharacterCreation()
    {
        StartLogin();

        OpenRegister();
        TypeRegister("alice", "12", "secret1", "secret1");

        CharacterCreateManager character = CharacterCreateManager.Instance;
        // Character creation receives the typed username, the age parsed to 12 and the password.
        Assert.Equal(("alice", 12, "secret1"), (character.username, character.age, character.password));
        // `GetMe` succeeding shows the account was created and the client is signed in as it.
        Assert.Equal("alice", Ok<LocalUserResult>(ClientApi.GetMe).Username);
        Exec("wait 1.5");
        Assert.Equal(new[] { "CustomizeCharacter" }, ActivePanels());
    }

    [Fact]
    public void RegisterShowsEveryFieldsErrorAtOnceAndAMismatchInAPopup()
    {
        StartLogin();

        OpenRegister();
        // Every invalid field shows its error at the same time, and these errors never open a
        // popup.
        TypeRegister("", "12", "", "");
        foreach (string field in new[] { "Username", "Password", "Confirm" })
            Assert.True(Host.Find("Canvas/Register/" + field + "/Error").activeSelf, field);
        Assert.Null(PopupText());

        // With all fields valid but the passwords different, a popup reports it; `GetMe` answering
        // 401 shows nothing reached the server.
        TypeRegister("alice", "12", "secret1", "secret2");
        Assert.Equal("Passwords do not match!", PopupText().text);
        Assert.False(Host.Find("Canvas/Register/Password/Error").activeSelf);
        Assert.Equal(401, Call<LocalUserResult>(ClientApi.GetMe).error.StatusCode);
        Assert.True(string.IsNullOrEmpty(CharacterCreateManager.Instance.username));
    }

    [Fact]
    public void RegisterWithAnEmptyAgeShowsAPopupAndSendsNothing()
    {
        StartLogin();

        OpenRegister();
        // An empty age is reported in a popup, and the form stays on the Register panel.
        TypeRegister("alice", "", "secret1", "secret1");

        Assert.Equal("Age must be a number!", PopupText().text);
        Assert.Equal(401, Call<LocalUserResult>(ClientApi.GetMe).error.StatusCode);
        Assert.Equal(new[] { "Register" }, ActivePanels());
    }

    [Fact]
    public void RefusedRegistrationShowsTheServersErrorAndHandsNothingOn()
    {
        StartLogin();
        Register("alice", "other-password");

        OpenRegister();
        // "Alice" clashes with the existing "alice", so username comparison ignores case, as the
        // "ALICE" login further down also shows.
        TypeRegister("Alice", "12", "secret1", "secret1");

        Assert.Equal("Username is already taken", PopupText().text);
        Assert.True(string.IsNullOrEmpty(CharacterCreateManager.Instance.username));
        Assert.Equal(new[] { "Register" }, ActivePanels());
    }

    [Theory]
    [InlineData("ab", 3, "", "At least 3 characters")]
    [InlineData("abc", 3, "", null)]
    [InlineData("   ", 1, "", null)]
    [InlineData("", 0, "", "Required")]
    [InlineData("abc!", 1, "^[a-z]+$", "Invalid")]
    [InlineData("abc", 1, "^[a-z]+$", null)]
    public void ValidationFieldChecksPresenceLengthAndPattern(string text, int minLength, string pattern, string error)
    {
        StartLogin();
        var field = Host.Find("Canvas/Register/Username").GetComponent<ValidationField>();
        // Set on the scene's own field before the text changes; `IsValid` then checks against
        // these values.
        field.minLength = minLength;
        field.pattern = pattern;
        field.GetComponent<InputField>().text = text;

        Assert.Equal(error == null, field.IsValid());
        // The error label is active exactly when the field is invalid.
        Assert.Equal(error != null, field.errorText.gameObject.activeSelf);
        if (error != null)
            Assert.Equal(error, field.errorText.text);
    }

    [Fact]
    public void StatesMoveTheCameraAndReportEachArrival()
    {
        StartLogin();
        var sceneCamera = Host.Find("Main Camera").GetComponent<LoginSceneCamera>();
        Transform camera = sceneCamera.transform, ship = Host.Find("Ship").transform;
        var arrivals = new List<LoginState>();
        // Records every state the camera reports reaching, in order.
        sceneCamera.OnTransitionComplete.AddListener(arrivals.Add);
        // In these assertions the first spline node is the male pose and the last node the female
        // pose.
        List<Vector3> path = new GoSpline("LoginCameraChangeGenderNew").nodes;

        Exec("click Canvas/TapToLogin/Tap", "click Canvas/LoginDialog/Login", "click Canvas/Login/Back");
        // Tap, Login and Back arrive at LoginDialog, Login and LoginDialog again, with the follow
        // script left enabled.
        Assert.Equal(new[] { LoginState.LoginDialog, LoginState.Login, LoginState.LoginDialog }, arrivals);
        Assert.True(sceneCamera.cameraFollowScript.enabled);

        Exec("click Canvas/LoginDialog/Register");
        TypeRegister("alice", "12", "secret1", "secret1");
        Exec("wait 1.5");
        // In character customisation the camera is parented to the ship and starts at the first
        // spline node.
        Assert.Same(ship, camera.parent);
        Assert.True(Vector3.Distance(path[0], camera.localPosition) < 0.01f);

        // Choosing female moves the camera to the last node and sets race and gender; choosing
        // male moves it back.
        Exec("toggle Canvas/CustomizeCharacter/Female on", "wait 1.2");
        Assert.True(Vector3.Distance(path[path.Count - 1], camera.localPosition) < 0.01f);
        Assert.Equal((RACE.Human, GENDER.female), (CharacterCreateManager.Instance.race, CharacterCreateManager.Instance.gender));
        Exec("toggle Canvas/CustomizeCharacter/Male on", "wait 1.2");
        Assert.True(Vector3.Distance(path[0], camera.localPosition) < 0.01f);
        Assert.Equal(GENDER.male, CharacterCreateManager.Instance.gender);

        Exec("click Canvas/CustomizeCharacter/Back");
        // Back detaches the camera, re-enables following and returns to LoginDialog. `Skip(3)`
        // drops the three arrivals recorded earlier.
        Assert.Null(camera.parent);
        Assert.True(sceneCamera.cameraFollowScript.enabled);
        Assert.Equal(new[] { LoginState.Register, LoginState.CustomizeCharacter, LoginState.LoginDialog }, arrivals.Skip(3));
        Assert.Equal(new[] { "LoginDialog" }, ActivePanels());
    }

    [Fact]
    public void ChangesWhileTheCameraMovesAreIgnoredAndTheFinishStatesFlyItOut()
    {
        StartLogin();
        OpenRegister();
        TypeRegister("alice", "12", "secret1", "secret1");
        // Straight after Next the camera is still moving.
        Assert.True(UnityEngine.Object.FindObjectOfType<LoginSceneCamera>().InTransition);

        // A state change requested during the move is ignored, so customisation is still the only
        // panel after the wait.
        LoginSceneStateMachine.Instance.ChangeState(LoginState.LoginDialog);
        Exec("wait 1.5");
        Assert.Equal(new[] { "CustomizeCharacter" }, ActivePanels());

        // Done flies the camera out like a finished login: no panel stays open and the camera
        // rests at `EndPoint`.
        Exec("click Canvas/CustomizeCharacter/Done", "wait 2.5");
        Assert.Empty(ActivePanels());
        Assert.Null(SceneCamera().transform.parent);
        Assert.True(Vector3.Distance(EndPoint, SceneCamera().transform.position) < 0.01f);
    }

    [Fact]
    public void EachBackendPanelButtonReachesTheServerAndLogsTheAnswer()
    {
        PlayerPrefs.DeleteAll();
        Host.Start("backend");
        // Each pair is a command and the text expected in its output, or null when the command is
        // only run. A fresh server numbers users u1, u2 and invites i1 in creation order.
        // `Contains` lets the expected text be just a prefix of the logged reply.
        var expected = new[]
        {
            ("type GUI/0 alice", null), ("type GUI/1 secret1", null), ("gui Register", "Register successful: {\"UserId\":\"u1\",\"Username\":\"alice\""),
            ("type GUI/0 bob", null), ("gui Register", "Register successful: {\"UserId\":\"u2\""),
            ("type GUI/4 bob@example.com", null), ("gui Set Email", "Email success: {\"Email\":\"bob@example.com\"}"),
            ("gui Get Me", "GetMe Successful: {\"UserId\":\"u2\",\"Username\":\"bob\",\"Email\":\"bob@example.com\""),
            ("type GUI/7 alice", null), ("gui Add Friend", "Add Friend Successful: {\"InviteId\":\"i1\",\"Username\":\"alice\"}"),
            ("gui Logout", "Logout Successful: Logged out"), ("gui Get Me", "GetMe failed: 401: Not logged in"),
            ("type GUI/2 alice", null), ("type GUI/3 secret1", null), ("gui Login", "Login successful: {\"UserId\":\"u1\""),
            ("gui Get Invites", "Get Pending Invites Success: {\"Invites\":[{\"InviteId\":\"i1\",\"FromUserId\":\"u2\",\"FromUsername\":\"bob\"}]}"),
            ("type GUI/9 i1", null), ("gui Accept Invite", "Accept Invite Success: i1"),
            ("gui Get Friends", "Get Friends Successful: {\"Friends\":[{\"UserId\":\"u2\",\"Username\":\"bob\"}]}"),
            ("type GUI/6 u2", null), ("gui Get User", "Successful: {\"UserId\":\"u2\",\"Username\":\"bob\",\"Profile\":null}"),
            ("gui Set Profile", "Set Profile Successful: {\"Profile\":{\"FavoriteColor\":\"FFFFFF\",\"Hobbies\":[\"A\",\"B\"],\"Mood\":\"Biba\",\"SpokenLanguages\":[\"bg\",\"en\"]}}"),
            ("type GUI/5 bob@example.com", null), ("gui Forgotten Password", "Forgotten Password Successful: {\"Email\":\"bob@example.com\"}"),
            ("type GUI/8 u2", null), ("gui Delete Friend", "Delete Friend Success!"), ("gui Delete Friend", "Delete Friend Failed: 404: Not a friend"),
            ("type GUI/10 i1", null), ("gui Reject Invite", "Reject Invite Failed: 404: No such invite"),
        };
        foreach (var (command, log) in expected)
        {
            // Adds a 0.1 s wait so the reply, which arrives a frame or more later, is included in
            // the checked output.
            string output = Host.Exec(command) + Host.Exec("wait 0.1");
            if (log != null)
                Assert.Contains(log, output);
        }
    }

    [Fact]
    public void ClientCallsReadTheServersAnswers()
    {
        // Each client-level test resets the engine, starts a fresh server and points the client at
        // it; `using` disposes the server at the end.
        Engine.Reset();
        using (var server = new BackendServer())
        {
            Endpoint.serverBase = server.Url;
            Register("bob", "hunter22");
            Register("alice", "secret1");
            // Logging in as "ALICE" succeeds, and alice is u2 because bob registered first.
            LocalUserResult alice = Ok<LocalUserResult>((ok, err) => ClientApi.LoginUser(new LoginUserRequest { Username = "ALICE", Password = "secret1" }, ok, err));
            Assert.Equal(("u2", "alice", 10), (alice.UserId, alice.Username, alice.Age));

            Assert.Equal("a@b.org", Ok<SetUserEmailResult>((ok, err) => ClientApi.SetUserEmailAddress(new SetUserEmailRequest { Email = "a@b.org" }, ok, err)).Email);
            var profile = new UserProfileModel { FavoriteColor = "00FF00", Hobbies = new[] { "chess" }, Mood = "calm", SpokenLanguages = new[] { "en" } };
            Ok<UserProfileResult>((ok, err) => ClientApi.SetProfile(new UserProfileRequest { Profile = profile }, ok, err));
            LocalUserResult me = Ok<LocalUserResult>(ClientApi.GetMe);
            Assert.Equal(("a@b.org", "calm", "chess"), (me.Email, me.Profile.Mood, me.Profile.Hobbies[0]));
            Assert.Equal("a@b.org", Ok<ForgottenPasswordResult>((ok, err) => ClientApi.ForgottenPassword(new ForgottenPasswordRequest { Email = "A@B.org" }, ok, err)).Email);

            // Alice invites bob and logs out. Bob logs in, sees the invite from alice (u2),
            // accepts it, and then has alice as a friend.
            AddFriendResult invite = Ok<AddFriendResult>((ok, err) => ClientApi.AddFriend(new AddFriendRequest { Username = "bob" }, ok, err));
            Assert.Equal("bob", invite.Username);
            Assert.Equal("Logged out", Ok<string>(ClientApi.LogoutUser));
            Ok<LocalUserResult>((ok, err) => ClientApi.LoginUser(new LoginUserRequest { Username = "bob", Password = "hunter22" }, ok, err));
            InviteModel pending = Ok<GetPendingInvitesResult>(ClientApi.GetPendingInvites).Invites.Single();
            Assert.Equal((invite.InviteId, "u2", "alice"), (pending.InviteId, pending.FromUserId, pending.FromUsername));
            AcceptInviteResult accepted = Ok<AcceptInviteResult>((ok, err) => ClientApi.AcceptInvite(new AcceptInviteRequest { InviteId = pending.InviteId }, ok, err));
            Assert.Equal((pending.InviteId, "alice"), (accepted.InviteId, accepted.Friend.Username));
            Assert.Empty(Ok<GetPendingInvitesResult>(ClientApi.GetPendingInvites).Invites);
            Assert.Equal("u2", Ok<GetFriendsResult>(ClientApi.GetFriends).Friends.Single().UserId);
            RemoteUserResult remote = Ok<RemoteUserResult>((ok, err) => ClientApi.GetRemoteUser("u2", ok, err));
            Assert.Equal(("alice", "calm"), (remote.Username, remote.Profile.Mood));

            // `DeleteFriend` and `RejectInvite` take a success callback with no argument, so it is
            // wrapped to call `ok(null)` and fit `Ok<object>`.
            Ok<object>((ok, err) => ClientApi.DeleteFriend("u2", () => ok(null), err));
            Assert.Empty(Ok<GetFriendsResult>(ClientApi.GetFriends).Friends);
            // Once bob deletes the friendship, alice's friend list is empty too.
            Ok<LocalUserResult>((ok, err) => ClientApi.LoginUser(new LoginUserRequest { Username = "alice", Password = "secret1" }, ok, err));
            Assert.Empty(Ok<GetFriendsResult>(ClientApi.GetFriends).Friends);
            // A second invite that bob rejects leaves no pending invites and no friends.
            string rejected = Ok<AddFriendResult>((ok, err) => ClientApi.AddFriend(new AddFriendRequest { Username = "bob" }, ok, err)).InviteId;
            Ok<LocalUserResult>((ok, err) => ClientApi.LoginUser(new LoginUserRequest { Username = "bob", Password = "hunter22" }, ok, err));
            Ok<object>((ok, err) => ClientApi.RejectInvite(rejected, () => ok(null), err));
            Assert.Empty(Ok<GetPendingInvitesResult>(ClientApi.GetPendingInvites).Invites);
            Assert.Empty(Ok<GetFriendsResult>(ClientApi.GetFriends).Friends);
        }
    }

    public static IEnumerable<object[]> RefusedCalls()
    {
        // Each row holds whether to register (and so sign in) first, the call typed over object,
        // and the expected status and message. These four calls need a session and answer 401 when
        // none exists.
        Action<Action<object>, Action<ErrorResponse>>[] calls =
        {
            (ok, err) => ClientApi.GetMe(ok, err),
            (ok, err) => ClientApi.LogoutUser(ok, err),
            (ok, err) => ClientApi.GetFriends(ok, err),
            (ok, err) => ClientApi.DeleteFriend("u1", () => ok(null), err),
        };
        foreach (var call in calls)
            yield return new object[] { false, call, 401, "Not logged in" };
        // The explicit cast is needed because a lambda inside an object array has no type to
        // infer.
        yield return new object[] { false, (Action<Action<object>, Action<ErrorResponse>>)((ok, err) => ClientApi.LoginUser(new LoginUserRequest { Username = "carol", Password = "x" }, ok, err)), 401, "Wrong username or password" };
        yield return new object[] { false, (Action<Action<object>, Action<ErrorResponse>>)((ok, err) => ClientApi.RegisterUser(new RegisterUserRequest { Username = " ", Password = "x" }, ok, err)), 400, "Username and password are required" };
        yield return new object[] { false, (Action<Action<object>, Action<ErrorResponse>>)((ok, err) => ClientApi.ForgottenPassword(new ForgottenPasswordRequest { Email = "nobody@b.org" }, ok, err)), 404, "No account has that e-mail address" };
        yield return new object[] { true, (Action<Action<object>, Action<ErrorResponse>>)((ok, err) => ClientApi.SetUserEmailAddress(new SetUserEmailRequest { Email = "not-an-address" }, ok, err)), 400, "Invalid e-mail address" };
        yield return new object[] { true, (Action<Action<object>, Action<ErrorResponse>>)((ok, err) => ClientApi.AddFriend(new AddFriendRequest { Username = "carol" }, ok, err)), 404, "No such user" };
        yield return new object[] { true, (Action<Action<object>, Action<ErrorResponse>>)((ok, err) => ClientApi.AddFriend(new AddFriendRequest { Username = "alice" }, ok, err)), 400, "You cannot add yourself" };
        yield return new object[] { true, (Action<Action<object>, Action<ErrorResponse>>)((ok, err) => ClientApi.GetRemoteUser("u/9", ok, err)), 404, "No such user" };
        yield return new object[] { true, (Action<Action<object>, Action<ErrorResponse>>)((ok, err) => ClientApi.AcceptInvite(new AcceptInviteRequest { InviteId = "i9" }, ok, err)), 404, "No such invite" };
        yield return new object[] { true, (Action<Action<object>, Action<ErrorResponse>>)((ok, err) => ClientApi.SetProfile(new UserProfileRequest(), ok, err)), 400, "A profile is required" };
    }

    [Theory]
    [MemberData(nameof(RefusedCalls))]
    public void RefusedCallsReachTheErrorHandlerWithTheServersStatusAndMessage(bool signedIn, Action<Action<object>, Action<ErrorResponse>> call, int status, string message)
    {
        Engine.Reset();
        using (var server = new BackendServer())
        {
            Endpoint.serverBase = server.Url;
            if (signedIn)
                Register("alice", "secret1");

            // Only the error half of the answer is used; `Call` has already checked that one
            // callback ran.
            ErrorResponse error = Call(call).error;

            Assert.Equal((status, message), (error.StatusCode, error.Message));
        }
    }

    [Fact]
    public void AServerThatCannotBeReachedAnswersWithTheTransportError()
    {
        Engine.Reset();
        var server = new BackendServer();
        Endpoint.serverBase = server.Url;
        // The server is disposed before the call, so the request fails in transport. It reports
        // status 0 with a non-empty message.
        server.Dispose();

        ErrorResponse error = Call<LocalUserResult>(ClientApi.GetMe).error;

        Assert.Equal(0, error.StatusCode);
        Assert.False(string.IsNullOrEmpty(error.Message));
    }

    [Fact]
    public void PopupsStackCloseBackToTheOneTheyCoveredAndGiveBackTheSelection()
    {
        StartLogin();
        GameObject help = Host.Find("Canvas/HelpPopup");

        Exec("click Canvas/Help");
        Assert.True(help.activeSelf);
        // Opening Help selects the Help popup itself.
        Assert.Same(help, EventSystem.current.currentSelectedGameObject);

        Exec("click Canvas/HelpPopup/Details");
        GameObject details = Host.Find("Canvas/DetailsPopup(Clone)");
        Assert.True(details.activeSelf);
        // Opening Details hides Help rather than stacking both.
        Assert.False(help.activeSelf);
        Assert.True(PopupManager.Instance.IsAnyPopupActive());

        Exec("click \"Canvas/DetailsPopup(Clone)/Close\"");
        // Unity's overloaded `==` reports a destroyed object as null, which `Assert.Null` would
        // not detect; closing Details destroys the clone.
        Assert.True(details == null);
        Assert.True(help.activeSelf);
        // Closing Details shows Help again and gives selection back to the button that opened
        // Details.
        Assert.Same(Host.Find("Canvas/HelpPopup/Details"), EventSystem.current.currentSelectedGameObject);

        Exec("click Canvas/HelpPopup/Close");
        Assert.False(help.activeSelf);
        Assert.False(PopupManager.Instance.IsAnyPopupActive());
        // A message popup opened with nothing under it does not bring Help back when it closes.
        PopupManager.Instance.MessagePopup("Bye", null);
        Exec("click \"Canvas/MessagePopup(Clone)/OK\"");
        Assert.False(help.activeSelf);

        // ClearPopups closes the whole stack, hiding Help and destroying the Details clone.
        Exec("click Canvas/Help", "click Canvas/HelpPopup/Details", "click Canvas/ClearPopups");
        Assert.False(help.activeSelf);
        Assert.True(Host.Find("Canvas/DetailsPopup(Clone)") == null);
        Assert.False(PopupManager.Instance.IsAnyPopupActive());
    }

    [Fact]
    public void MessagePopupShowsItsTextAndItsOkRunsTheActionThenCloses()
    {
        StartLogin();
        int called = 0;
        Exec("click Canvas/Help");

        // A message popup hides the Help popup beneath it. OK runs the action exactly once, closes
        // the message and shows Help again.
        PopupManager.Instance.MessagePopup("Hello", () => called++);
        Exec("wait 0.1");
        Assert.Equal("Hello", PopupText().text);
        Assert.False(Host.Find("Canvas/HelpPopup").activeSelf);

        Exec("click \"Canvas/MessagePopup(Clone)/OK\"");
        Assert.Equal(1, called);
        Assert.Null(PopupText());
        Assert.True(Host.Find("Canvas/HelpPopup").activeSelf);
    }

    [Fact]
    public void SplashShowsTheLoginSceneOnceTheLogoHasFinished()
    {
        PlayerPrefs.DeleteAll();
        Host.Start("splash");
        Animator logo = Host.Find("Canvas/Logo").GetComponent<Animator>();

        Exec("wait 1.5");
        // At 1.5 s the logo is in its "outro" state with its sound playing, and the splash scene
        // is still loaded; one second later the login scene has replaced it.
        Assert.True(logo.GetCurrentAnimatorStateInfo(0).IsName("outro"));
        Assert.True(Host.Find("Canvas/Logo").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("splash", Application.loadedLevelName);

        Exec("wait 1");
        Assert.Equal("login", Application.loadedLevelName);
        Assert.True(Host.Find("Canvas/TapToLogin").activeSelf);
    }

    [Fact]
    public void GeneralUiPiecesWork()
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is captured only while the scene starts, and the finally block restores
        // it even if starting throws.
        Console.SetOut(output);
        try { StartLogin(); }
        finally { Console.SetOut(console); }
        Assert.Contains("OneSignal.Init(YOUR_ONESIGNAL_APP_ID, YOUR_GOOGLE_PROJECT_NUMBER)", output.ToString());

        var swapper = Host.Find("Canvas/Pages").GetComponent<PageSwapper>();
        Exec("click Canvas/Pages/Next");
        Assert.Equal(2, swapper.CurrentPage);
        Assert.True(Host.Find("Canvas/Pages/Page2").GetComponent<Toggle>().isOn);
        Assert.False(Host.Find("Canvas/Pages/Page1").GetComponent<Toggle>().isOn);

        // From level 2, Up gives 3 and two Downs give 1.
        QualitySettings.SetQualityLevel(2);
        Exec("click Canvas/Quality/Up");
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        Exec("click Canvas/Quality/Down", "click Canvas/Quality/Down");
        Assert.Equal(1, QualitySettings.GetQualityLevel());

        var mixer = Host.Find("Canvas/Music").GetComponent<AudioToggle>().audioMixer;
        float volume;
        // Turning the toggle off sets the mixer parameter to -80; turning it on sets -10.
        Exec("toggle Canvas/Music off");
        mixer.GetFloat("MusicVolume", out volume);
        Assert.Equal(-80f, volume);
        Exec("toggle Canvas/Music on");
        mixer.GetFloat("MusicVolume", out volume);
        Assert.Equal(-10f, volume);

        GameObject menu = Host.Find("Canvas/Menu");
        var group = menu.GetComponent<CanvasGroup>();
        Assert.False(menu.activeSelf);
        // 0.2 s after opening, the menu is active and still fading in; the fade completes at full
        // alpha.
        Exec("click Canvas/OpenMenu", "wait 0.2");
        Assert.True(menu.activeSelf);
        Assert.InRange(group.alpha, 0.01f, 0.99f);
        Exec("wait 0.4");
        Assert.Equal(1f, group.alpha);
        // Closing fades out, then deactivates the menu and resets alpha to 1.
        Exec("click Canvas/CloseMenu", "wait 0.1");
        Assert.InRange(group.alpha, 0.01f, 0.99f);
        Exec("wait 0.4");
        Assert.False(menu.activeSelf);
        Assert.Equal(1f, group.alpha);
    }

    [Theory]
    [InlineData("", 1, true, false)]
    [InlineData("next next", 3, false, true)]
    [InlineData("next next next next", 3, false, true)]
    [InlineData("previous", 1, true, false)]
    [InlineData("next next next previous", 2, false, false)]
    public void PageSwapperStaysWithinItsPages(string clicks, int page, bool first, bool last)
    {
        StartLogin();
        var swapper = Host.Find("Canvas/Pages").GetComponent<PageSwapper>();

        foreach (string click in clicks.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            Exec("click Canvas/Pages/" + (click == "next" ? "Next" : "Previous"));

        Assert.Equal((page, first, last), (swapper.CurrentPage, swapper.OnFirstPage(), swapper.OnLastPage()));
        // Toggle `page - 1` is on, and it is the only one.
        Assert.True(swapper.toggles[page - 1].isOn);
        Assert.Single(swapper.toggles, t => t.isOn);
    }

    [Fact]
    public void TheMixerToggleStateIsSavedPerScene()
    {
        StartLogin();
        Exec("toggle Canvas/Music off");

        Host.Start("login");
        AudioMixer mixer = Host.Find("Canvas/Music").GetComponent<AudioToggle>().audioMixer;
        float volume;
        mixer.GetFloat("MusicVolume", out volume);
        Assert.False(Host.Find("Canvas/Music").GetComponent<Toggle>().isOn);
        Assert.Equal(-80f, volume);
        Assert.False(PlayerPrefsProxy.GetBool("login_MusicVolume", true));
        Assert.True(PlayerPrefsProxy.GetBool("splash_MusicVolume", true));

        Exec("toggle Canvas/Music on");
        Host.Start("login");
        Assert.True(Host.Find("Canvas/Music").GetComponent<Toggle>().isOn);
        Assert.True(PlayerPrefsProxy.GetBool("login_MusicVolume", false));
    }

    [Fact]
    public void AToggleStartingOnAMixerLeftMutedStillUnmutesToTheMixersVolume()
    {
        StartLogin();
        AudioMixer mixer = Host.Find("Canvas/Music").GetComponent<AudioToggle>().audioMixer;
        Exec("toggle Canvas/Music off");

        // A toggle added after the mixer was muted to -80 still brings the mixer back to -10 and
        // reads as on after a frame.
        var later = new GameObject("LaterMusic").AddComponent<AudioToggle>();
        later.audioMixer = mixer;
        later.audioParamName = "MusicVolume";
        Exec("wait 0.1");

        float volume;
        mixer.GetFloat("MusicVolume", out volume);
        Assert.Equal(-10f, volume);
        Assert.True(later.IsOn());
    }

    [Theory]
    [InlineData("LOGIN", TextAnchor.MiddleLeft, new float[] { 0, 10, 20, 30, 40 })]
    [InlineData("LOGIN", TextAnchor.UpperCenter, new float[] { -20, -10, 0, 10, 20 })]
    [InlineData("LOGIN", TextAnchor.LowerRight, new float[] { -40, -30, -20, -10, 0 })]
    [InlineData("AB\nCDE", TextAnchor.UpperLeft, new float[] { 0, 10, 0, 0, 10, 20 })]
    [InlineData("AB\nCDE", TextAnchor.MiddleCenter, new float[] { -5, 5, 0, -10, 0, 10 })]
    public void LetterSpacingShiftsEachCharacterByItsAlignment(string text, TextAnchor alignment, float[] offsets)
    {
        StartLogin();
        Text title = Host.Find("Canvas/Title").GetComponent<Text>();
        var spacing = title.GetComponent<LetterSpacing>();
        title.text = text;
        title.alignment = alignment;

        spacing.spacing = 0f;
        // Every sixth vertex is the first corner of a character's quad, so this takes one x
        // position per character.
        float[] plain = title.canvasRenderer.vertices.Where((v, i) => i % 6 == 0).Select(v => v.position.x).ToArray();
        spacing.spacing = 25f;
        float[] spaced = title.canvasRenderer.vertices.Where((v, i) => i % 6 == 0).Select(v => v.position.x).ToArray();

        // Rounded to three decimals, so small floating-point error does not break the comparison.
        Assert.Equal(offsets, spaced.Zip(plain, (a, b) => (float)Math.Round(a - b, 3)).ToArray());
    }
}
