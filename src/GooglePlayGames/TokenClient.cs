/*
 * Internal contract for getting the account email, access token and ID token, directly or through
 * callbacks, and for setting a rationale.
 */
namespace GooglePlayGames
{
    using System;
    using UnityEngine;
    using GooglePlayGames.BasicApi;

    internal interface TokenClient
    {
        string GetEmail();
        void GetEmail(Action<CommonStatusCodes, string> callback);
        string GetAccessToken();
        void GetIdToken(string serverClientId, Action<string> idTokenCallback);
        void SetRationale(string rationale);
    }
}
