/*
 * Checks a user's password against an external single sign-on service. SSOManager picks a provider
 * class from the configured provider value, creates a new instance and passes the identity's
 * username; any other value returns false. Each provider's CheckPassword calls GetToken when
 * AccesToken is empty, then posts a JSON login request through PostRequest and returns true only
 * for a success status in the parsed reply. A missing token, empty reply or other status gives
 * false, while request and JSON parsing errors propagate as exceptions.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.Principals;

#endregion

namespace VelneNix.Shared.BusinessLayer.EntityManagers
{
  public abstract class SSOProviderBase
  {
    #region Class Members
    
    /// <summary>
    /// Held per instance; SSOManager creates a new provider on each call, so on that path the token
    /// starts empty every time.
    /// </summary>
    protected string AccesToken;
    
    #endregion

    #region Abstract Methods

    internal abstract bool CheckPassword(string userName, string password, ShSSOProvider ssoProvider);

    protected abstract bool GetToken(ShSSOProvider ssoProvider);

    #endregion

    #region Protected Methods

    /// <summary>
    /// The body is written as UTF-8, and ContentLength counts the encoded bytes.
    /// </summary>
    protected string PostRequest(string url, Dictionary<string, string> headers, string bodyData,
      string contentType = "application/json", string accept = null, string userAgent = null)
    {
      var request = (HttpWebRequest)WebRequest.Create(url);
      request.Method = "POST";
      request.ContentType = contentType;
      if (!string.IsNullOrWhiteSpace(accept))
      {
        request.Accept = accept;
      }

      if (!string.IsNullOrWhiteSpace(userAgent))
      {
        request.UserAgent = userAgent;
      }

      foreach (var header in headers)
      {
        request.Headers.Add(header.Key, header.Value);
      }

      // ContentLength must be set before the request stream is opened, and UTF8Encoding(false)
      // writes no byte-order mark, so the bytes sent match this count.
      request.ContentLength = Encoding.UTF8.GetByteCount(bodyData);
      using (var requestStream = request.GetRequestStream())
      using (var postStreamWriter = new StreamWriter(requestStream, new UTF8Encoding(false)))
      {
        postStreamWriter.Write(bodyData);
      }

      try
      {
        // GetResponse throws a WebException for non-success HTTP status codes, so such replies
        // reach the catch instead of returning a body.
        var response = request.GetResponse();
        using (var responseStream = response.GetResponseStream())
        {
          if (responseStream != null)
          {
            using (var responseReader = new StreamReader(responseStream))
            {
              return responseReader.ReadToEnd();
            }
          }
        }
      }
      catch (Exception e)
      {
        Log();
        throw e;
      }

      // Reached only when the response has no stream.
      return null;
    }

    protected void Log()
    {
    }

    #endregion
  }

  public class SSOProviderOneLoginOAuth2 : SSOProviderBase
  {
    #region Internal Methods

    internal override bool CheckPassword(string userName, string password, ShSSOProvider ssoProvider)
    {
      // The token is fetched lazily and reused by later calls on the same instance.
      if (string.IsNullOrWhiteSpace(AccesToken))
      {
        if (!GetToken(ssoProvider))
        {
          return false;
        }
      }

      // JsonConvert.ToString quotes and escapes the username and password so they form valid JSON
      // strings in the body.
      var response = PostRequest(ssoProvider.APIPath + "/api/1/login/auth",
        new Dictionary<string, string>
        {
          {"cache-control", "no-cache"},
          {"authorization", $"bearer:{AccesToken}"}
        },
        $"{{\n\"username_or_email\":{JsonConvert.ToString(userName)},\n\"password\":{JsonConvert.ToString(password)},\n\"subdomain\":\"{ssoProvider.SubDomain}\"\n}}");

      if (!string.IsNullOrWhiteSpace(response))
      {
        var responseAsJson = JObject.Parse(response);

        // Success needs status.code 200 and data[0].status equal to "Authenticated"; any other
        // value falls through to false.
        if (responseAsJson["status"]["code"].Value<int>() == 200)
        {
          if (responseAsJson["data"][0]["status"] != null)
          {
            if (responseAsJson["data"][0]["status"].Value<string>() == "Authenticated")
            {
              return true;
            }
          }
        }
      }

      return false;
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Client-credentials token request; on status 200 it stores data[0].access_token in AccesToken
    /// for the login call.
    /// </summary>
    protected override bool GetToken(ShSSOProvider ssoProvider)
    {
      var response = PostRequest(ssoProvider.APIPath + "/auth/oauth2/token",
        new Dictionary<string, string>
        {
          {"cache-control", "no-cache"},
          {"authorization", $"client_id:{ssoProvider.ApplicationId}, client_secret:{ssoProvider.ApplicationKey}"}
        },
        "{\n\"grant_type\":\"client_credentials\"\n}");

      if (!string.IsNullOrWhiteSpace(response))
      {
        var responseAsJson = JObject.Parse(response);

        if (responseAsJson["status"]["code"].Value<int>() == 200)
        {
          if (responseAsJson["data"][0]["access_token"] != null)
          {
            AccesToken = responseAsJson["data"][0]["access_token"].Value<string>();
            return true;
          }
        }
      }

      return false;
    }

    #endregion
  }

  public class SSOProviderOKTACustom : SSOProviderBase
  {
    #region Internal Methods

    internal override bool CheckPassword(string userName, string password, ShSSOProvider ssoProvider)
    {
      if (string.IsNullOrWhiteSpace(AccesToken))
      {
        if (!GetToken(ssoProvider))
        {
          return false;
        }
      }

      // The token is sent with the SSWS scheme, and the last three arguments set the content type,
      // Accept and User-Agent.
      var response = PostRequest(ssoProvider.APIPath + "/api/v1/authn", 
        new Dictionary<string, string>
        {
          {"cache-control", "no-cache"}, 
          {"authorization", $"SSWS {AccesToken}"}
        },
        $"{{\n\"username\":{JsonConvert.ToString(userName)},\n\"password\":{JsonConvert.ToString(password)}\n}}",
        "application/json", "application/json", "Zenrovex");

      if (!string.IsNullOrWhiteSpace(response))
      {
        var responseAsJson = JObject.Parse(response);

        // Only a top-level status of "SUCCESS" counts; any other status string returns false.
        if (responseAsJson["status"] != null)
        {
          if (responseAsJson["status"].Value<string>() == "SUCCESS")
          {
            return true;
          }
        }
      }

      return false;
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// No network call is made: the configured application key serves as the token, and an empty
    /// key makes CheckPassword return false.
    /// </summary>
    protected override bool GetToken(ShSSOProvider ssoProvider)
    {
      if (!string.IsNullOrWhiteSpace(ssoProvider.ApplicationKey))
      {
        AccesToken = ssoProvider.ApplicationKey;
        return true;
      }

      return false;
    }

    #endregion
  }

  public class SSOManager
  {
    #region Class Methods

    internal static bool CheckPassword(SiteIdentity identity, string password, ShSSOProvider ssoProvider)
    {
      // The identity's User must be loaded, since its Username is sent to the provider.
      switch (ssoProvider.Provider)
      {
        case SSOServiceProvider.OneLogin:
          var ssoProviderOneLogin = new SSOProviderOneLoginOAuth2();
          return ssoProviderOneLogin.CheckPassword(identity.User.Username, password, ssoProvider);

        case SSOServiceProvider.OKTA:
          var ssoProviderOKTA = new SSOProviderOKTACustom();
          return ssoProviderOKTA.CheckPassword(identity.User.Username, password, ssoProvider);
      }

      return false;
    }

    #endregion
  }
}
