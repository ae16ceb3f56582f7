// Stand-in for Google's sign-in (OAuth for an installed program, and the OpenID Connect profile),
// which cannot be reached here; Renvolin's client_secret.json and App.config name its addresses.
// It signs in the one user it was started with: the sign-in page sends the browser straight back
// to redirect_uri with a new code and the state; the token address gives an access token, an id
// token and a refresh token for a code (once) or a refresh token it gave out, and refuses others
// with an OAuth error; the profile address answers the user's email and names for an access token
// it gave out. Its tokens are random strings, not signed tokens: WebSiteAPI asks it about id tokens.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Web;

namespace WebServices
{
    public class GoogleSignIn
    {
        private readonly HashSet<string> codes = new HashSet<string>();
        private readonly HashSet<string> refreshTokens = new HashSet<string>();
        private readonly HashSet<string> accessTokens = new HashSet<string>();
        private readonly HashSet<string> idTokens = new HashSet<string>();
        private readonly string profile;

        public GoogleSignIn(string email, string givenName, string familyName)
        {
            profile = "{\"email\":" + HttpUtility.JavaScriptStringEncode(email, true) + ",\"given_name\":" + HttpUtility.JavaScriptStringEncode(givenName, true)
                + ",\"family_name\":" + HttpUtility.JavaScriptStringEncode(familyName, true) + "}";
        }

        /// <summary>
        /// Whether this sign-in gave out the id token.
        /// </summary>
        public bool GaveIdToken(string idToken)
        {
            return idTokens.Contains(idToken);
        }

        /// <summary>
        /// The body for a request to the sign-in, or null when it has no such page. Sets the
        /// response's status, type and redirect where they differ from a plain text answer.
        /// </summary>
        public string Answer(HttpListenerRequest request, byte[] body, HttpListenerResponse response)
        {
            switch (request.Url.AbsolutePath)
            {
                case "/o/oauth2/auth":
                    string state = request.QueryString["state"];
                    response.Redirect(request.QueryString["redirect_uri"] + "?code=" + NewToken(codes) + (state == null ? "" : "&state=" + Uri.EscapeDataString(state)));
                    return "";
                case "/token":
                    string form = Encoding.UTF8.GetString(body);
                    string refreshToken = WebSiteAPI.FormValue(form, "refresh_token");
                    response.ContentType = "application/json; charset=utf-8";
                    if (!(WebSiteAPI.FormValue(form, "grant_type") == "refresh_token" ? refreshTokens.Contains(refreshToken) : codes.Remove(WebSiteAPI.FormValue(form, "code"))))
                    {
                        response.StatusCode = 400;
                        return "{\"error\":\"invalid_grant\",\"error_description\":\"Not a code or refresh token of this sign-in.\"}";
                    }
                    return "{\"access_token\":\"" + NewToken(accessTokens) + "\",\"token_type\":\"Bearer\",\"expires_in\":3600,\"id_token\":\"" + NewToken(idTokens)
                        + "\",\"refresh_token\":\"" + (refreshTokens.Contains(refreshToken) ? refreshToken : NewToken(refreshTokens)) + "\",\"scope\":\"openid email profile\"}";
                case "/v1/userinfo":
                    string authorization = request.Headers["Authorization"] ?? "";
                    response.ContentType = "application/json; charset=utf-8";
                    if (!(authorization.StartsWith("Bearer ") && accessTokens.Contains(authorization.Substring(7))))
                    {
                        response.StatusCode = 401;
                        return "{\"error\":\"invalid_token\"}";
                    }
                    return profile;
                default:
                    return null;
            }
        }

        private static string NewToken(HashSet<string> given)
        {
            string token = Guid.NewGuid().ToString("N");
            given.Add(token);
            return token;
        }
    }
}
