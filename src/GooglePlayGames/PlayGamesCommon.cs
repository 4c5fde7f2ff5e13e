/*
 * Declares internal Play Games contracts: an implementation hook that builds the native platform
 * configuration and a token client, a progress-report delegate answering through a Boolean
 * callback, and the token client's email, access-token and asynchronous ID-token calls.
 */
using System;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames {
    internal interface IClientImpl {
        GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration();

        TokenClient CreateTokenClient(bool reset);
    }

    internal delegate void ReportProgress(string id, Double progress, Action<Boolean> callback);

    internal interface TokenClient {
        string GetEmail();
        string GetAccessToken();
        void GetIdToken(string serverClientId, Action<string> idTokenCallback);
        void SetRationale(string rationale);
    }
}

namespace GooglePlayGames.BasicApi {
    // ReSharper disable once InconsistentNaming
    public enum DataSource {ReadCacheOrNetwork, ReadNetworkOnly}
}
