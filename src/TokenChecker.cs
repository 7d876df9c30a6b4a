/*
 * Saves and reads the app token and user name as saved strings. A stored empty token means not
 * registered.
 */
using System;

namespace Lorlevex
{
    class TokenData
    {
        public string userName;
        public string token;
        public bool isRegistered;
    }

    class TokenChecker
    {
        public static TokenData getCurrentToken()
        {
            TokenData token = new TokenData();
            String tok = Helpers.getSavedString(Constants.APP_TOKEN, "");
            // The returned TokenData then keeps its defaults: not registered, with null token and
            // user name.
            if (tok.Equals("")) return token;
            token.isRegistered = true;
            token.token = tok;
            token.userName = Helpers.getSavedString(Constants.APP_USER_NAME, "");
            return token;
        }
        public static void saveToken(string token, string name)
        {
            Helpers.saveString(Constants.APP_TOKEN, token);
            Helpers.saveString(Constants.APP_USER_NAME, name);
        }
    }
}
