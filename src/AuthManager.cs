/*
 * Stores the login token and user name as saved strings and reports registration state from them.
 * An empty saved token means the user is not registered.
 */
using Newtonsoft.Json.Linq;
using System;

namespace Lorlevex
{
    public class AuthManager
    {
        public AuthManager()
        {
        }

        /// <summary>
        /// Builds a fresh snapshot on each call; the user name is read only when a token exists, so
        /// an unregistered result has a null name.
        /// </summary>
        public TokenData getCurrentToken()
		{
			var td = new TokenData();
			var token = Helpers.getSavedString(Constants.APP_TOKEN, "");
			if (token.Equals(""))
			{
				return td;
			}
			td.isRegistered = true;
			td.token = token;
			td.userName = Helpers.getSavedString(Constants.APP_USER_NAME, "");
			return td;
		}

		public void saveToken(string token, string name)
		{
			Helpers.saveString(Constants.APP_TOKEN, token);
			Helpers.saveString(Constants.APP_USER_NAME, name);
		}

		public bool isRegistered()
		{
			return getCurrentToken().isRegistered;
		}

		public string userName()
		{
			return getCurrentToken().userName;
		}

		/// <summary>
		/// Expects "token" and "name" keys in the server reply; missing keys pass null to
		/// saveToken.
		/// </summary>
		public void saveServerData(JObject data)
		{
			string token = (string)data["token"];
			string name = (string)data["name"];
			saveToken(token, name);
		}

		/// <summary>
		/// Defaults stand for an unregistered user: isRegistered is false and both strings are
		/// null.
		/// </summary>
		public class TokenData
		{
			public string userName;
			public string token;
			public bool isRegistered;
		}
	}
}
