using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Auth.OAuth2.Flows;
using Google.Apis.Auth.OAuth2.Responses;
using Google.Apis.Util.Store;
using Newtonsoft.Json.Linq;
using Renvolin.ConfigurationNS;
using Renvolin.Utilities;

namespace Renvolin.GoogleAuthentication
{
    /// <summary>
    /// Signs in with a Google account (OAuth for an installed program: the browser asks the user,
    /// then a local page receives the code), reads the user's profile, then gets the web site's
    /// API token with the Google id token. The results go to Config. The program's Google client
    /// comes from client_secret.json beside the program, with the sign-in page and token addresses
    /// (auth_uri, token_uri of its installed section; Google's when absent); the profile address is
    /// Config.googleUserInfoAddress. The tokens are kept in the app's data folder, so a later silent
    /// start signs in again without the browser.
    /// </summary>
    public class GoogleAndGWDotComAuthenication
    {
        private const string clientSecretsFileName = "client_secret.json";
        private const string user = "user";
        private static readonly string[] scopes = { "openid", "email", "profile" };

        public GoogleAndGWDotComAuthenication()
        {
        }

        /// <summary>
        /// Runs on a background worker; done is called on the caller's thread when it ends. Not
        /// interactive: only a kept sign-in is used, and nothing is shown when there is none.
        /// </summary>
        public void AuthenticateWithSevers_And_GetUserProfile(bool interactive, RunWorkerCompletedEventHandler done)
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (sender, e) => Authenticate(interactive);
            worker.RunWorkerCompleted += done;
            worker.RunWorkerAsync();
        }

        private static void Authenticate(bool interactive)
        {
            try
            {
                string secretsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, clientSecretsFileName);
                if (!interactive && !System.IO.File.Exists(secretsPath))
                {
                    return;
                }
                JToken installed = JObject.Parse(System.IO.File.ReadAllText(secretsPath))["installed"];
                using (GoogleAuthorizationCodeFlow flow = new GoogleAuthorizationCodeFlow(new FlowInitializer(
                    (string)installed?["auth_uri"] ?? GoogleAuthConsts.OidcAuthorizationUrl, (string)installed?["token_uri"] ?? GoogleAuthConsts.OidcTokenUrl)
                {
                    ClientSecrets = GoogleClientSecrets.FromFile(secretsPath).Secrets,
                    Scopes = scopes,
                    DataStore = new FileDataStore(TokenFolder(), true)
                }))
                {
                    TokenResponse token = flow.LoadTokenAsync(user, CancellationToken.None).Result;
                    if (token != null && token.IsStale && token.RefreshToken != null)
                    {
                        token = flow.RefreshTokenAsync(user, token.RefreshToken, CancellationToken.None).Result;
                    }
                    if ((token == null || token.IsStale) && interactive)
                    {
                        token = SignInWithBrowser(flow);
                    }
                    if (token == null || token.IsStale)
                    {
                        return;
                    }
                    Config.google_access_token = token.AccessToken;
                    Config.id_token = token.IdToken;
                    Config.refresh_token = token.RefreshToken;
                }
                GetUserProfile();
                GarterelDotComAPIAccess.Get_GarterelAPI_token();
            }
            catch (Exception er)
            {
                ErrorReporting.ReportError(er);
            }
        }

        /// <summary>
        /// Opens the browser at the sign-in page and waits for the code on a local page.
        /// </summary>
        private static TokenResponse SignInWithBrowser(GoogleAuthorizationCodeFlow flow)
        {
            LocalServerCodeReceiver receiver = new LocalServerCodeReceiver();
            AuthorizationCodeResponseUrl response = receiver.ReceiveCodeAsync(flow.CreateAuthorizationCodeRequest(receiver.RedirectUri), CancellationToken.None).Result;
            if (string.IsNullOrEmpty(response.Code))
            {
                M.SendMessage("Google sign-in did not finish: " + response.Error);
                return null;
            }
            Config.google_authorization_code = response.Code;
            return flow.ExchangeCodeForTokenAsync(user, response.Code, receiver.RedirectUri, CancellationToken.None).Result;
        }

        private static void GetUserProfile()
        {
            using (WebClient client = new WebClient())
            {
                client.Headers[HttpRequestHeader.Authorization] = "Bearer " + Config.google_access_token;
                Config.user_info_google = JObject.Parse(client.DownloadString(Config.googleUserInfoAddress));
            }
            Config.google_email_address = (string)Config.user_info_google["email"];
        }

        /// <summary>
        /// Google's flow settings with the given sign-in page and token addresses (Google.Apis.Auth
        /// lets only subclasses give them).
        /// </summary>
        private class FlowInitializer : GoogleAuthorizationCodeFlow.Initializer
        {
            public FlowInitializer(string authorizationServerUrl, string tokenServerUrl)
                : base(authorizationServerUrl, tokenServerUrl, GoogleAuthConsts.RevokeTokenUrl)
            {
            }
        }

        private static string TokenFolder()
        {
            return Path.Combine(Config.appDataFolderPath, "GoogleLogin");
        }

        /// <summary>
        /// Signed in with Google, with a profile, and holding a web site API token that the site
        /// accepted.
        /// </summary>
        public static bool DetermineIfFullyAuthenticated()
        {
            return Config.google_access_token != null && Config.user_info_google != null && Config.validated_with_garterelAPI;
        }

        /// <summary>
        /// Forgets the sign-in, the profile and the API token, and the tokens kept on disk.
        /// </summary>
        public static void ClearAllLoginFields_FullyLogOut()
        {
            Config.google_access_token = null;
            Config.id_token = null;
            Config.google_authorization_code = null;
            Config.refresh_token = null;
            Config.user_info_google = null;
            Config.google_email_address = null;
            Config.garterelAPI_token = null;
            Config.validated_with_garterelAPI = false;
            try
            {
                new FileDataStore(TokenFolder(), true).ClearAsync().Wait();
            }
            catch (Exception er)
            {
                ErrorReporting.ReportError(er);
            }
        }
    }
}
