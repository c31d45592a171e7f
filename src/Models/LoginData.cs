namespace EvbeRix.Models
{
    /// <summary>
    /// The institution the app is set up for and, once signed in, the session and its login
    /// payload.
    /// </summary>
    public class LoginData
    {
        public string ApiEndpoint { get; set; }
        public string ShortName { get; set; }
        public string Logo { get; set; }

        /// <summary>
        /// The login payload as JSON text; empty until sign-in, so its Length can always be read.
        /// </summary>
        public string Data { get; set; } = "";
        public string UPhone { get; set; }
        public string ApiKey { get; set; }
        public string userID { get; set; }

        /// <summary>
        /// The account whose transactions are listed.
        /// </summary>
        public string AccNumber { get; set; }
    }
}
