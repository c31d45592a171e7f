using System.Collections.Generic;
using EvbeRix.Models;
using EvbeRix.Services;
using Newtonsoft.Json;

namespace EvbeRix.ViewModels.Profile
{
    /// <summary>
    /// Reads the customer's profile from the login payload held in App.LoginInfo.Data.
    /// </summary>
    public class ChatProfileViewModel : BaseViewModel
    {
        public ProfileItem ProfileX { get; set; }

        public ChatProfileViewModel()
        {
            ProfileX = new ProfileItem();
            var oJson = new Dictionary<string, List<Dictionary<string, string>>>();
            if (App.LoginInfo.Data.Length > 10)
                oJson = JsonConvert.DeserializeObject<Dictionary<string, List<Dictionary<string, string>>>>(App.LoginInfo.Data);
            var sMap2 = Comm.GetDictValue(oJson, "Profile");
            if (sMap2 != null)
            {
                foreach (var sMap in sMap2)
                {
                    ProfileX.FullName = Comm.GetDictValue(sMap, "FullName");
                    // As on the dashboard, CustImg is a path under App.BaseImageUrl.
                    ProfileX.Image = App.BaseImageUrl + Comm.GetDictValue(sMap, "CustImg");
                    ProfileX.Branch = Comm.GetDictValue(sMap, "Branch");
                }
            }
        }
    }
}
