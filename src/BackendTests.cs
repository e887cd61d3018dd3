/*
 * Builds an on-screen Unity IMGUI panel for trying out the backend client by hand. Each row holds
 * optional text fields and a button, and pressing the button sends one ClientApi request and logs
 * the reply. OnGUI lays out two columns side by side and passes each row's drawing method to Draw,
 * which adds spacing after it. Row drawers keep typed text in the class's string fields so it
 * persists between GUI passes, and the matching Test_ method reads those fields when its button
 * fires. Every request is given a success handler and an error handler, and both only write to the
 * Unity console.
 */
using System;
using UnityEngine;
using Lanvano.Backend.Client;

/// <summary>
/// As a MonoBehaviour it must be attached to an active GameObject for Unity to call OnGUI; the
/// class defines no other Unity message methods.
/// </summary>
public class BackendTests : MonoBehaviour
{
    /// <summary>
    /// Form input buffers, one per text field. Each starts as an empty string and keeps whatever
    /// the user last typed, so a button pressed before typing sends that empty value.
    /// </summary>
    string registerUsername = string.Empty;
    string registerPassword = string.Empty;
    string email = string.Empty;
    string loginUsername = string.Empty;
    string loginPassword = string.Empty;
    string forgottenPasswordEmail = string.Empty;
    /// <summary>
    /// Each id-based row has its own buffer, so text typed in one row never leaks into another
    /// row's request.
    /// </summary>
    string userId = string.Empty;
    string addFriendUsername = string.Empty;
    string deleteFriendId = string.Empty;
    string acceptInviteId = string.Empty;
    string rejectInviteId = string.Empty;

    /// <summary>
    /// Unity can call OnGUI several times per frame, once per GUI event such as layout, repaint and
    /// input. The whole form is rebuilt on every call and must open and close the same layout
    /// groups each time; an unmatched Begin/End pair makes Unity report a layout error.
    /// </summary>
    private void OnGUI()
    {
        // The outer horizontal group puts the left column (account actions) and the right column
        // (profile, friends, invites) next to each other.
        GUILayout.BeginHorizontal();

        // The order of the Draw calls below is the top-to-bottom order of the rows on screen.
        GUILayout.BeginVertical();

        Draw(DrawRegister);

        Draw(DrawLogin);

        Draw(DrawLogout);

        Draw(DrawSetEmail);

        Draw(DrawGetMe);

        Draw(DrawForgottenPassword);

        Draw(DrawGetRemoteUser);

        GUILayout.EndVertical();

        // Leaves a 50-pixel gap between the two columns.
        GUILayout.Space(50);

        GUILayout.BeginVertical();

        Draw(DrawSetProfile);

        Draw(DrawAddFriend);

        Draw(DrawGetFriends);

        Draw(DrawDeleteFriend);

        Draw(DrawGetPendingInvites);

        Draw(DrawAcceptInvite);

        Draw(DrawRejectInvite);

        GUILayout.EndVertical();

        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Username and password come from the register row's fields. Age is fixed at 8 because the
    /// form has no field for it.
    /// </summary>
    void Test_Register()
    {        
        var request = new RegisterUserRequest
        {
            Username = registerUsername,
            Password = registerPassword,
            Age = 8,
        };

        // Method groups are handed over as callbacks, and ClientApi decides which one runs and
        // when.
        ClientApi.RegisterUser(request, OnRegisterSuccess, OnRegisterError);
    }

    void OnRegisterSuccess(LocalUserResult result)
    {
        Debug.Log($"Register successful: {result.ToString()}");
    }

    void OnRegisterError(ErrorResponse error)
    {
        Debug.Log($"Error on register: {error}");        
    }
    /// <summary>
    /// Draws an inner vertical stack of two label-and-field rows. Because that stack sits inside a
    /// horizontal group, the Register button appears to its right.
    /// </summary>
    void DrawRegister()
    {
        GUILayout.BeginHorizontal();
        {
            GUILayout.BeginVertical();
            {
                GUILayout.BeginHorizontal();
                {
                    GUILayout.Label("Username: ");
                    // TextField returns the edited text. Assigning it back to the field is what
                    // keeps the keystrokes; without the assignment the box would show the old
                    // value again on the next pass.
                    registerUsername = GUILayout.TextField(registerUsername, GUILayout.MinWidth(100));
                }
                GUILayout.EndHorizontal();
                GUILayout.BeginHorizontal();
                {
                    GUILayout.Label("Password: ");
                    registerPassword = GUILayout.TextField(registerPassword, GUILayout.MinWidth(100));
                }
                GUILayout.EndHorizontal();
            }
            GUILayout.EndVertical();

            // Button returns true only during the GUI event in which the click lands, so
            // Test_Register runs once per click even though OnGUI is called repeatedly.
            if (GUILayout.Button("Register"))
            {
                Test_Register();
            }
        }
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Mirrors registration but reads from loginUsername and loginPassword. With separate buffers,
    /// the two rows can hold different credentials at the same time.
    /// </summary>
    void Test_Login()
    {
        var request = new LoginUserRequest
        {
            Username = loginUsername,
            Password = loginPassword,
        };

        ClientApi.LoginUser(request, OnLoginSuccess, OnLoginError);
    }

    void OnLoginSuccess(LocalUserResult result)
    {
        Debug.Log($"Login successful: {result.ToString()}");
    }

    void OnLoginError(ErrorResponse error)
    {
        Debug.Log($"Error on login: {error}");
    }

    void DrawLogin()
    {
        GUILayout.BeginHorizontal();
        {
            GUILayout.BeginVertical();
            {
                GUILayout.BeginHorizontal();
                {
                    GUILayout.Label("Username: ");
                    loginUsername = GUILayout.TextField(loginUsername, GUILayout.MinWidth(100));
                }
                GUILayout.EndHorizontal();
                GUILayout.BeginHorizontal();
                {
                    GUILayout.Label("Password: ");
                    loginPassword = GUILayout.TextField(loginPassword, GUILayout.MinWidth(100));
                }
                GUILayout.EndHorizontal();
            }
            GUILayout.EndVertical();

            if (GUILayout.Button("Login"))
            {
                Test_Login();
            }
        }
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Sends only the email field. This buffer is distinct from the forgotten-password email.
    /// </summary>
    void Test_SetEmail()
    {
        var request = new SetUserEmailRequest
        {
            Email = email,
        };

        ClientApi.SetUserEmailAddress(request, OnSetEmailSuccess, OnSetEmailFail);
    }

    void OnSetEmailSuccess(SetUserEmailResult result)
    {
        Debug.Log($"Email success: {result}");
    }

    void OnSetEmailFail(ErrorResponse error)
    {
        Debug.Log($"Email failed: {error}");
    }

    void DrawSetEmail()
    {
        GUILayout.BeginHorizontal();
        {
            GUILayout.BeginVertical();
            {
                GUILayout.BeginHorizontal();
                {
                    GUILayout.Label("Email: ");
                    email = GUILayout.TextField(email, GUILayout.MinWidth(100));
                }
                GUILayout.EndHorizontal();
            }
            GUILayout.EndVertical();

            if (GUILayout.Button("Set Email"))
            {
                Test_SetEmail();
            }
        }
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Logout needs no request object, and its success callback receives a plain string.
    /// </summary>
    void Test_Logout()
    {
        ClientApi.LogoutUser(OnLogoutSuccess, OnLogoutFailed);
    }

    void OnLogoutSuccess(string result)
    {
        Debug.Log($"Logout Successful: {result}");
    }

    void OnLogoutFailed(ErrorResponse error)
    {
        Debug.Log($"Logout failed: {error}");
    }

    /// <summary>
    /// This row has only a button and no inputs, so no layout group is opened around it.
    /// </summary>
    void DrawLogout()
    {
        if (GUILayout.Button("Logout"))
        {
            Test_Logout();
        }
    }

    /// <summary>
    /// GetMe takes no arguments; its result arrives as a LocalUserResult, the same type as for
    /// login and register.
    /// </summary>
    void Test_GetMe()
    {
        ClientApi.GetMe(OnGetMeSuccess, OnGetMeFailed);
    }

    void OnGetMeSuccess(LocalUserResult result)
    {
        Debug.Log($"GetMe Successful: {result}");
    }

    void OnGetMeFailed(ErrorResponse error)
    {
        Debug.Log($"GetMe failed: {error}");
    }

    void DrawGetMe()
    {
        if (GUILayout.Button("Get Me"))
        {
            Test_GetMe();
        }
    }

    /// <summary>
    /// Unlike most calls here, GetRemoteUser takes the raw userId string instead of a request
    /// object.
    /// </summary>
    void Test_GetUser()
    {
        ClientApi.GetRemoteUser(userId, OnGetUserSuccess, OnGetUserFailed);
    }

    /// <summary>
    /// The result is typed as object, so the log line depends on whatever ToString the runtime type
    /// provides.
    /// </summary>
    void OnGetUserSuccess(object result)
    {
        Debug.Log($"Logout Successful: {result}");
    }

    void OnGetUserFailed(ErrorResponse error)
    {
        Debug.Log($"Logout failed: {error}");
    }

    void DrawGetRemoteUser()
    {
        GUILayout.BeginHorizontal();
        {
            GUILayout.BeginVertical();
            {
                GUILayout.BeginHorizontal();
                {
                    GUILayout.Label("User Id: ");
                    userId = GUILayout.TextField(userId, GUILayout.MinWidth(100));
                }
                GUILayout.EndHorizontal();
            }
            GUILayout.EndVertical();

            if (GUILayout.Button("Get User"))
            {
                Test_GetUser();
            }
        }
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Wraps forgottenPasswordEmail in a request; this row's email is kept apart from the Set Email
    /// row.
    /// </summary>
    void Test_ForgottenPassword()
    {
        ForgottenPasswordRequest request = new ForgottenPasswordRequest()
        {
            Email = forgottenPasswordEmail,
        };

        ClientApi.ForgottenPassword(request, OnForgottenPasswordSuccess, OnForgottenPasswordFailed);
    }

    void OnForgottenPasswordSuccess(object result)
    {
        Debug.Log($"Forgotten Password Successful: {result}");
    }

    void OnForgottenPasswordFailed(ErrorResponse error)
    {
        Debug.Log($"Forgotten Password failed: {error}");
    }

    void DrawForgottenPassword()
    {
        GUILayout.BeginHorizontal();
        {
            GUILayout.BeginVertical();
            {
                GUILayout.BeginHorizontal();
                {
                    GUILayout.Label("Email: ");
                    forgottenPasswordEmail = GUILayout.TextField(forgottenPasswordEmail, GUILayout.MinWidth(100));
                }
                GUILayout.EndHorizontal();
            }
            GUILayout.EndVertical();

            if (GUILayout.Button("Forgotten Password"))
            {
                Test_ForgottenPassword();
            }
        }
        GUILayout.EndHorizontal();
    }   

    /// <summary>
    /// Every profile value is hard-coded instead of read from the form, so each click sends the
    /// same profile.
    /// </summary>
    void Test_SetUserProfile()
    {
        UserProfileModel profile = new UserProfileModel();

        // ColorUtility.ToHtmlStringRGB gives six hex digits with no leading '#': for white that is
        // "FFFFFF".
        profile.FavoriteColor = ColorUtility.ToHtmlStringRGB(Color.white);
        profile.Hobbies = new string[]
        {
            "A",
            "B",
        };
        profile.Mood = "Biba";
        profile.SpokenLanguages = new string[]
        {
            "bg",
            "en",
    };

        // The profile is nested inside a UserProfileRequest before it is sent.
        var request = new UserProfileRequest()
        {
            Profile = profile,
        };

        ClientApi.SetProfile(request, OnSetProfileSuccess, OnSetProfileFailed);
    }

    void OnSetProfileSuccess(object result)
    {
        Debug.Log($"Set Profile Successful: {result}");
    }

    void OnSetProfileFailed(ErrorResponse error)
    {
        Debug.Log($"Set Profile Failed: {error.ToString()}");
    }

    /// <summary>
    /// The row needs no input fields because Test_SetUserProfile builds all of its data itself.
    /// </summary>
    void DrawSetProfile()
    {   
        if (GUILayout.Button("Set Profile"))
        {
            Test_SetUserProfile();
        }
    }

    /// <summary>
    /// Adds a friend by username, taken from the add-friend row.
    /// </summary>
    void Test_AddFriend()
    {
        var request = new AddFriendRequest
        {
            Username = addFriendUsername,
        };

        ClientApi.AddFriend(request, OnAddFriendSuccess, OnAddFriendFailed);
    }

    void OnAddFriendSuccess(object result)
    {
        Debug.Log($"Add Friend Successful: {result}");
    }

    void OnAddFriendFailed(ErrorResponse error)
    {
        Debug.Log($"Add Friend Failed: {error.ToString()}");
    }

    void DrawAddFriend()
    {
        GUILayout.BeginHorizontal();
        {
            GUILayout.BeginVertical();
            {
                GUILayout.BeginHorizontal();
                {
                    GUILayout.Label("Username: ");
                    addFriendUsername = GUILayout.TextField(addFriendUsername, GUILayout.MinWidth(100));
                }
                GUILayout.EndHorizontal();
            }
            GUILayout.EndVertical();

            if (GUILayout.Button("Add Friend"))
            {
                Test_AddFriend();
            }
        }
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Requests the friend list with no input. Ids seen in the logged result can be pasted into the
    /// Delete Friend row.
    /// </summary>
    void Test_GetFriends()
    {
        ClientApi.GetFriends(OnGetFriendsSuccess, OnGetFriendsError);
    }

    void OnGetFriendsSuccess(GetFriendsResult result)
    {
        Debug.Log($"Get Friends Successful: {result}");
    }

    void OnGetFriendsError(ErrorResponse error)
    {
        Debug.Log($"Get Friends Failed: {error.ToString()}");
    }
    void DrawGetFriends()
    {
        if (GUILayout.Button("Get Friends"))
        {
            Test_GetFriends();
        }
    }

    /// <summary>
    /// Passes the id string straight through. The success callback takes no parameters, so there is
    /// no result to log.
    /// </summary>
    void Test_DeleteFriend()
    {
        ClientApi.DeleteFriend(deleteFriendId, OnDeleteFriendSuccess, OnDeleteFriendFailed);
    }

    void OnDeleteFriendSuccess()
    {
        Debug.Log($"Delete Friend Success!");
    }

    void OnDeleteFriendFailed(ErrorResponse error)
    {
        Debug.Log($"Delete Friend Failed: {error}");
    }

    void DrawDeleteFriend()
    {
        GUILayout.BeginHorizontal();
        {
            GUILayout.BeginVertical();
            {
                GUILayout.BeginHorizontal();
                {
                    GUILayout.Label("Friend ID: ");
                    deleteFriendId = GUILayout.TextField(deleteFriendId, GUILayout.MinWidth(100));
                }
                GUILayout.EndHorizontal();
            }
            GUILayout.EndVertical();

            if (GUILayout.Button("Delete Friend"))
            {
                Test_DeleteFriend();
            }
        }
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Takes no input. Invite ids from the logged result are what the Accept and Reject rows
    /// expect.
    /// </summary>
    void Test_GetPendingInvites()
    {
        ClientApi.GetPendingInvites(OnGetPendingInvitesSuccess, OnGetPendingInvitesFailed);
    }
        
    void OnGetPendingInvitesSuccess(GetPendingInvitesResult result)
    {
        Debug.Log($"Get Pending Invites Success: {result}");
    }

    void OnGetPendingInvitesFailed(ErrorResponse error)
    {
        Debug.Log($"Get Pending Invites Failed: {error.ToString()}");
    }

    void DrawGetPendingInvites()
    {
        if (GUILayout.Button("Get Invites"))
        {
            Test_GetPendingInvites();
        }
    }

    /// <summary>
    /// Accept wraps the id in an AcceptInviteRequest, while Reject below passes the bare string.
    /// </summary>
    void Test_AcceptInvite()
    {
        var request = new AcceptInviteRequest
        {
            InviteId = acceptInviteId,
        };

        ClientApi.AcceptInvite(request, OnAcceptInviteSuccess, OnAcceptInviteFailed);
    }

    /// <summary>
    /// Logs only the InviteId field of the result instead of the whole object.
    /// </summary>
    void OnAcceptInviteSuccess(AcceptInviteResult result)
    {
        Debug.Log($"Accept Invite Success: {result.InviteId}");
    }

    void OnAcceptInviteFailed(ErrorResponse error)
    {
        Debug.Log($"Accept Invite Failed: {error.ToString()}");
    }

    void DrawAcceptInvite()
    {
        GUILayout.BeginHorizontal();
        {
            GUILayout.BeginVertical();
            {
                GUILayout.BeginHorizontal();
                {
                    GUILayout.Label("Invite ID: ");
                    acceptInviteId = GUILayout.TextField(acceptInviteId, GUILayout.MinWidth(100));
                }
                GUILayout.EndHorizontal();
            }
            GUILayout.EndVertical();

            if (GUILayout.Button("Accept Invite"))
            {
                Test_AcceptInvite();
            }
        }
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Like DeleteFriend, this sends the raw id, and success is reported through a parameterless
    /// callback.
    /// </summary>
    void Test_RejectInvite()
    {
        ClientApi.RejectInvite(rejectInviteId, OnRejectInviteSuccess, OnRejectInviteFailed);
    }

    void OnRejectInviteSuccess()
    {
        Debug.Log($"Reject Invite Success!");
    }

    void OnRejectInviteFailed(ErrorResponse error)
    {
        Debug.Log($"Reject Invite Failed: {error.ToString()}");
    }

    void DrawRejectInvite()
    {
        GUILayout.BeginHorizontal();
        {
            GUILayout.BeginVertical();
            {
                GUILayout.BeginHorizontal();
                {
                    GUILayout.Label("Invite ID: ");
                    rejectInviteId = GUILayout.TextField(rejectInviteId, GUILayout.MinWidth(100));
                }
                GUILayout.EndHorizontal();
            }
            GUILayout.EndVertical();

            if (GUILayout.Button("Reject Invite"))
            {
                Test_RejectInvite();
            }
        }
        GUILayout.EndHorizontal();
    }
    /// <summary>
    /// Runs one row's drawing method and then adds 5 pixels of vertical space under it, so the rows
    /// in both columns are spaced evenly. Every row in OnGUI goes through this helper.
    /// </summary>
    void Draw(Action drawFunc)
    {
        drawFunc();
        GUILayout.Space(5);
    }
}
