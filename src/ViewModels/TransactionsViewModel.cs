/*
 * Builds the account and transaction lists for the transactions screen. The constructor parses the
 * login response kept in App.LoginInfo.Data for its "CASA" rows. It turns each row into a CASAItem
 * and an Accounts entry, and records the first account number in App.LoginInfo.AccNumber.
 * ExecuteLoadItemsCommand posts a "transList" request for that account to App.AppUrl and fills
 * TransData with one TransItem per returned row. RefreshList awaits that load. A loading popup is
 * shown during construction and during each load.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using EvbeRix.Models;
using Xamarin.Forms;
using EvbeRix.Services;


namespace EvbeRix.ViewModels
{
    public class TransactionsViewModel : BaseViewModel
    {
        /// <summary>
        /// An ObservableCollection, so the bound list redraws as rows are cleared and added.
        /// CASAData and Accounts are plain lists, filled once in the constructor.
        /// </summary>
        public ObservableCollection<TransItem> TransData { get; set; }
        public List<CASAItem> CASAData { get; set; }
        public List<string> Accounts { get; set; }
        public Command LoadItemsCommand { get; set; }

        public TransactionsViewModel()
        {
            // Pushed without await; the matching pop comes at the end of the constructor.
            PopupNavigation.Instance.PushAsync(new LoadingPage("Please Wait..."));
            TransData = new ObservableCollection<TransItem>();

            Dictionary<string, List<Dictionary<string, string>>> loginData = new Dictionary<string, List<Dictionary<string, string>>>();
            // Data of 10 characters or fewer is not parsed, so loginData stays empty and no
            // accounts are listed.
            if (App.LoginInfo.Data.Length > 10)
            {
                // The expected shape maps keys to arrays of string dictionaries, for example
                // {"CASA":[{"AccNumber":"123","AccName":"Savings"}]}.
                loginData = JsonConvert.DeserializeObject<Dictionary<string, List<Dictionary<string, string>>>>(App.LoginInfo.Data);
            }

            Accounts = new List<string>();
            CASAData = new List<CASAItem>();
            var accountRows = Comm.GetDictValue(loginData, "CASA");
            // The null and count checks skip the loop when the login data has no CASA rows,
            // leaving both lists empty.
            if (accountRows != null && accountRows.Count > 0)
            {
                for (int i = 0; i < accountRows.Count; i++)
                {
                    var account = new CASAItem();
                    var dat = accountRows[i];
                    account.AccNumber = Comm.GetDictValue(dat, "AccNumber");
                    account.AccName = Comm.GetDictValue(dat, "AccName");
                    // Only the first row's number becomes the session account, and
                    // ExecuteLoadItemsCommand sends it. It is taken before the name gets the
                    // number appended, so it holds the bare number.
                    if (i == 0)
                    {
                        App.LoginInfo.AccNumber = account.AccNumber;
                    }
                    // AccName gets the number here. For example, name "Savings" and number "123"
                    // give the name and Accounts entry "Savings - 123".
                    account.AccName = account.AccName + " - " + account.AccNumber;
                    CASAData.Add(account);
                    Accounts.Add(account.AccName);
                }


            }
            PopupNavigation.Instance.PopAsync();
        }
        public async Task ExecuteLoadItemsCommand()
        {
            IsBusy = false;
            try
            {
                // The list is cleared before the request, so rows from an earlier load never mix
                // with the new ones, and a failed load leaves it empty with an error alert.
                TransData.Clear();
                // Every value comes from the session that LoginClicked set up, including the
                // account chosen in the constructor.
                var payload = new Dictionary<string, string>()
                {
                    { "userID", App.LoginInfo.userID },
                    { "ApiKey", App.LoginInfo.ApiKey },
                    { "AccNumber", App.LoginInfo.AccNumber },
                    { "action", "transList" },
                    { "ShortName", App.LoginInfo.ShortName },
                };

                var headers = new Dictionary<string, string>()
                        {
                          { "Authorization", "EvbeRix" }
                        };
                await PopupNavigation.Instance.PushAsync(new LoadingPage("Please Wait..."));
                var respData = await Comm.Post(App.AppUrl, payload);
                var status = Comm.GetDictValue(respData, "status");
                var message = Comm.GetDictValue(respData, "message");
                if (status.Equals("success"))
                {
                    var rowsJson = Comm.GetDictValue(respData, "data");
                    List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
                    // A "data" value of 10 characters or fewer, such as "[]", is not parsed, so no
                    // rows are added.
                    if (rowsJson.Length > 10)
                    {
                        rows = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(rowsJson);
                    }
                    if (rows != null && rows.Count > 0)
                    {
                        for (int i = 0; i < rows.Count; i++)
                        {
                            var itm = new TransItem();
                            var dat = rows[i];

                            itm.CustomerName = Comm.GetDictValue(dat, "AccNumber");
                            itm.TransactionDescription = Comm.GetDictValue(dat, "Narration");
                            var Debit = Comm.GetDictValue(dat, "Debit");
                            var Credit = Comm.GetDictValue(dat, "Credit");
                            var TransDate = Comm.GetDictValue(dat, "TransDate");
                            itm.Date = Comm.ToDateDT(TransDate);
                            // A positive credit marks the row as credited and shows the credit
                            // amount. Otherwise the debit amount is shown. For example, Credit
                            // "0.00" and Debit "50" give IsCredited false and Debit.ToMoney().
                            if (Credit.ToDecimal() > 0)
                            {
                                itm.IsCredited = true;
                                itm.TransactionAmount = Credit.ToMoney();
                            }
                            else
                            {
                                itm.IsCredited = false;
                                itm.TransactionAmount = Debit.ToMoney();
                            }
                            TransData.Add(itm);
                        }
                    }
                }
                else
                {
                    Comm.Alert("Error", message, "OK");
                }
            }
            catch (Exception ex)
            {
                Comm.Alert("Error", ex.Message, "OK");
            }
            finally
            {
                // Pops the loading popup after a success, a failure status or an exception alike.
                await PopupNavigation.Instance.PopAsync();
            }
        }
        /// <summary>
        /// async void, so a handler can start a reload without awaiting it. Errors are caught
        /// inside ExecuteLoadItemsCommand and shown there.
        /// </summary>
        public async void RefreshList()
        {
            await ExecuteLoadItemsCommand();
        }
    }
}
