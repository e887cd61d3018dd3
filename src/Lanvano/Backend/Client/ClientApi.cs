/*
 * Every public call picks an endpoint and an HTTP verb and goes through Get or Post. These build a
 * WWW request and hand it to Send. Send starts the Answer coroutine on a hidden runner object, and
 * Answer passes the outcome to one of the two callbacks. Path parameters are percent-escaped
 * before they go into the URL. DeleteFriend and RejectInvite read the answer as object and drop
 * it, so their callers learn only success or failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

namespace Lanvano.Backend.Client
{
    /// <summary>
    /// The game server's client. Each call sends one HTTP request to Endpoint.serverBase and returns at once;
    /// the answer is read as JSON and handed to onSuccess, or a refusal or failure to onError, in a later frame.
    /// The session is the cookie the server sets at register or login, which WWW keeps for later requests.
    /// </summary>
    public static class ClientApi
    {
        /// <summary>
        /// An empty MonoBehaviour that exists only to own the request coroutines, because a static
        /// class cannot start one.
        /// </summary>
        private class RequestRunner : MonoBehaviour
        {
        }

        private static RequestRunner runner;

        public static void RegisterUser(RegisterUserRequest request, Action<LocalUserResult> onSuccess, Action<ErrorResponse> onError)
        {
            Post(Endpoint.epRegister, request, onSuccess, onError);
        }

        public static void LoginUser(LoginUserRequest request, Action<LocalUserResult> onSuccess, Action<ErrorResponse> onError)
        {
            Post(Endpoint.epLogin, request, onSuccess, onError);
        }

        public static void LogoutUser(Action<string> onSuccess, Action<ErrorResponse> onError)
        {
            // Logout sends no body; Post turns the null into an empty JSON object.
            Post(Endpoint.epLogout, null, onSuccess, onError);
        }

        public static void SetUserEmailAddress(SetUserEmailRequest request, Action<SetUserEmailResult> onSuccess, Action<ErrorResponse> onError)
        {
            Post(Endpoint.epEmail, request, onSuccess, onError);
        }

        public static void GetMe(Action<LocalUserResult> onSuccess, Action<ErrorResponse> onError)
        {
            Get(Endpoint.epMe, onSuccess, onError);
        }

        public static void GetRemoteUser(string userId, Action<RemoteUserResult> onSuccess, Action<ErrorResponse> onError)
        {
            Get(Endpoint.epUser, onSuccess, onError, userId);
        }

        public static void ForgottenPassword(ForgottenPasswordRequest request, Action<ForgottenPasswordResult> onSuccess, Action<ErrorResponse> onError)
        {
            Post(Endpoint.epForgottenPassword, request, onSuccess, onError);
        }

        public static void SetProfile(UserProfileRequest request, Action<UserProfileResult> onSuccess, Action<ErrorResponse> onError)
        {
            Post(Endpoint.epProfile, request, onSuccess, onError);
        }

        public static void AddFriend(AddFriendRequest request, Action<AddFriendResult> onSuccess, Action<ErrorResponse> onError)
        {
            Post(Endpoint.epFriends, request, onSuccess, onError);
        }

        public static void GetFriends(Action<GetFriendsResult> onSuccess, Action<ErrorResponse> onError)
        {
            Get(Endpoint.epFriends, onSuccess, onError);
        }

        public static void DeleteFriend(string friendId, Action onSuccess, Action<ErrorResponse> onError)
        {
            Post<object>(Endpoint.epDeleteFriend, null, x => onSuccess(), onError, friendId);
        }

        public static void GetPendingInvites(Action<GetPendingInvitesResult> onSuccess, Action<ErrorResponse> onError)
        {
            Get(Endpoint.epInvites, onSuccess, onError);
        }

        public static void AcceptInvite(AcceptInviteRequest request, Action<AcceptInviteResult> onSuccess, Action<ErrorResponse> onError)
        {
            Post(Endpoint.epAcceptInvite, request, onSuccess, onError);
        }

        public static void RejectInvite(string inviteId, Action onSuccess, Action<ErrorResponse> onError)
        {
            Post<object>(Endpoint.epRejectInvite, null, x => onSuccess(), onError, inviteId);
        }

        private static void Get<T>(string endpoint, Action<T> onSuccess, Action<ErrorResponse> onError, params string[] parameters)
        {
            Send(Endpoint.MakeWWW(endpoint, Escape(parameters)), onSuccess, onError);
        }

        private static void Post<T>(string endpoint, object body, Action<T> onSuccess, Action<ErrorResponse> onError, params string[] parameters)
        {
            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers[Endpoint.hAppJson.name] = Endpoint.hAppJson.value;
            // A null body is serialized as an empty object, {}, so every POST carries a JSON
            // payload.
            byte[] postData = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body ?? new object()));

            // The escaped parameters fill the endpoint's numbered placeholders in order.
            string url = string.Format(Endpoint.serverBase + endpoint, Escape(parameters));
            Send(new WWW(url, postData, headers), onSuccess, onError);
        }

        private static string[] Escape(string[] parameters)
        {
            // Percent-escaping keeps a parameter from changing the path; for example, "a b/c"
            // becomes "a%20b%2Fc". A null parameter becomes an empty string.
            return Array.ConvertAll(parameters, p => Uri.EscapeDataString(p ?? string.Empty));
        }

        private static void Send<T>(WWW www, Action<T> onSuccess, Action<ErrorResponse> onError)
        {
            // Unity's overloaded null check also treats a destroyed runner as null, so a new one
            // is built here.
            if (runner == null)
            {
                runner = new GameObject("ClientApi").AddComponent<RequestRunner>();
                // Keeps pending requests alive across scene loads; if the runner were destroyed,
                // its coroutines would stop and neither callback would run.
                UnityEngine.Object.DontDestroyOnLoad(runner.gameObject);
            }
            runner.StartCoroutine(Answer(www, onSuccess, onError));
        }

        private static IEnumerator Answer<T>(WWW www, Action<T> onSuccess, Action<ErrorResponse> onError)
        {
            yield return www;

            // Any transport or HTTP error goes to onError, and the body is not read as a result.
            if (!string.IsNullOrEmpty(www.error))
            {
                onError(ErrorResponse.FromWWW(www));
                yield break;
            }

            T result;
            try
            {
                // A body of JSON null deserializes to null without throwing, so onSuccess can
                // receive null.
                result = JsonConvert.DeserializeObject<T>(www.text);
            }
            catch (JsonException e)
            {
                // Status 0 here means an answer arrived but could not be read as T.
                onError(new ErrorResponse { StatusCode = 0, Message = "Unreadable answer: " + e.Message });
                yield break;
            }
            // Called outside the try, so an exception thrown by onSuccess does not reach onError.
            onSuccess(result);
        }
    }
}
