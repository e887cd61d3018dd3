/*
 * Builds request objects for the game server: MakeWWW joins serverBase with one of the path
 * constants, fills any {0} slot from its parameters, and returns a WWW that starts the request.
 */
using UnityEngine;

public static class Endpoint
{
    /// <summary>
    /// A setting: the start and the tests point it at the game server's stand-in on this machine.
    /// </summary>
    public static string serverBase = "https://203.0.113.10:8001";
    public const string epLogin = "/users/login";
    public const string epRegister = "/users/register";
    public const string epMe = "/users/me";
    public const string epLogout = "/users/logout";
    public const string epEmail = "/users/me/email";
    public const string epProfile = "/users/me/profile";
    public const string epForgottenPassword = "/users/forgotten-password";
    public const string epUser = "/users/{0}";
    public const string epFriends = "/friends";
    public const string epDeleteFriend = "/friends/{0}/delete";
    public const string epInvites = "/invites";
    public const string epAcceptInvite = "/invites/accept";
    public const string epRejectInvite = "/invites/{0}/reject";
    public static WWWHeader hAppJson = new WWWHeader("Content-type", "application/json");

    /// <summary>
    /// For example, MakeWWW(epDeleteFriend, "42") yields serverBase + "/friends/42/delete"; because
    /// the base also passes through string.Format, it must not contain braces, and too few
    /// parameters for a slot throw a FormatException.
    /// </summary>
    public static WWW MakeWWW(string endpoint, params string[] parameters)
    {
        string url = serverBase + endpoint;

        return new WWW(string.Format(url, parameters));
    }
}
