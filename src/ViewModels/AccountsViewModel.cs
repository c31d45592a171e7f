/*
 * Builds the list of current and savings accounts from the login response held in
 * App.LoginInfo.Data. The constructor does all the work once: it parses the JSON, reads the "CASA"
 * entries and adds one CASAItem per entry, with balances passed through ToMoney and flags set from
 * balance and status.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using EvbeRix.Models;
using EvbeRix.Services;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace EvbeRix.ViewModels
{
    public class AccountsViewModel : BaseViewModel
    {
        public ObservableCollection<CASAItem> CASAData { get; set; }
        public Command LoadItemsCommand { get; set; }

        public AccountsViewModel()
        {
            CASAData = new ObservableCollection<CASAItem>();
            var oJson = new Dictionary<string, List<Dictionary<string, string>>>();
            // Data of ten characters or fewer is not parsed, so oJson stays empty and no accounts
            // are added; for example "{}" has length 2.
            if (App.LoginInfo.Data.Length > 10)
                oJson = JsonConvert.DeserializeObject<Dictionary<string, List<Dictionary<string, string>>>>(App.LoginInfo.Data);
            var sMap2 = Comm.GetDictValue(oJson, "CASA");
            if (sMap2 != null && sMap2.Count > 0)
            {
                for (var i = 0; i < sMap2.Count; i++)
                {
                    var cs = new CASAItem();
                    var sMap = sMap2[i];
                    cs.AccNumber = Comm.GetDictValue(sMap, "AccNumber");
                    cs.PrdName = Comm.GetDictValue(sMap, "PrdName");
                    cs.ABal = Comm.GetDictValue(sMap, "ABal").ToMoney();
                    cs.CBal = Comm.GetDictValue(sMap, "CBal").ToMoney();
                    cs.HBal = Comm.GetDictValue(sMap, "HBal").ToMoney();
                    cs.Status = Comm.GetDictValue(sMap, "Statuz");
                    // A balance that converts to zero counts as credited, so only a negative
                    // available balance leaves IsCredited false.
                    if (cs.ABal.ToDecimal() >= 0)
                        cs.IsCredited = true;
                    // Only "Active", in any letter case, sets IsActive; any other status leaves it
                    // false.
                    if (cs.Status.EqualsIgnoreCase("Active"))
                        cs.IsActive = true;
                    CASAData.Add(cs);
                }
            }
        }
    }
}
