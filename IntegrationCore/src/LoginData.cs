/*
 * Carries a numeric user id and a password, which starts empty, as the Login command's XML
 * parameters.
 */
namespace IntegrationCore
{
    public class LoginData
    {
        private int userId;
        public int UserId
        {
            set { userId = value; }
            get { return userId; }
        }


        private string password = "";
        public string Password
        {
            set { password = value; }
            get { return password; }
        }
    }
}
