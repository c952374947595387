using System;
using evranex.com.magic.enums;

namespace evranex.com.magic.model
{
    /// <summary>
    /// The signed-in user.
    /// </summary>
    public class User
    {
        /// <param name="strUserType">The user type as the server names it; an unknown or missing one is a guest.</param>
        public User(string strUserType)
        {
            UserType objType;
            Type = Enum.TryParse(strUserType, out objType) ? objType : UserType.GUEST;
        }

        public UserType Type { get; private set; }

        // Who the user is, from the server's sign-in answer.
        public string FirstName { get; set; }
        public string LoginID { get; set; }
        public string GUID { get; set; }
    }
}
