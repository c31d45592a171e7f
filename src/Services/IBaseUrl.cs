namespace EvbeRix.Services
{
    /// <summary>
    /// The phone's side of the app: each platform registers it in the DependencyService.
    /// </summary>
    public interface IBaseUrl
    {
        /// <summary>
        /// Makes sure the phone's SMS reader runs. Each text from the bank comes back through
        /// MessagingCenter from "BMobile": "InstCode" for an activation text, "PswdReset" for a
        /// temporary password.
        /// </summary>
        void GetSMS();
    }
}
