/*
 * Feeds the dashboard from the login response in App.LoginInfo.Data: the constructor parses it
 * once into loan, investment and profile data, and builds the commands the page binds to. Choosing
 * a loan asks the server for its schedule and opens ViewLoan with the result, while choosing an
 * investment opens ViewInvest directly with data already loaded. Both selection handlers share the
 * isOpeningItem flag so a second tap during opening is ignored. InitDashboard rebuilds the loan
 * list from the same login data, and ToggleMenu shows or hides the side menu.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using EvbeRix.Models;
using EvbeRix.Services;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace EvbeRix.ViewModels
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class DashboardViewModel : BaseViewModel
    {
        public ObservableCollection<CASAItem> CASAData { get; set; }
        public CASAItem CASAInfo { get; set; }
        public ObservableCollection<LoanItem> LoanData { get; set; }
        public ObservableCollection<LoanInfo> InvestData { get; set; }

        /// <summary>
        /// Set while a loan or investment page is being opened and cleared after the modal push
        /// returns; both selection handlers return at once while it is set.
        /// </summary>
        private bool isOpeningItem { get; set; }

        public Command LoanSelectedCommand { get; set; }
        public Command InvestSelectedCommand { get; set; }
        public Command InitDashboard { get; set; }

        public Command ToggleMenu { get; set; }

        public DashboardViewModel()
        {
            var oJson = new Dictionary<string, List<Dictionary<string, string>>>();
            // Login data of ten characters or fewer is left unparsed, so every section below finds
            // nothing and the collections stay empty.
            if (App.LoginInfo.Data.Length > 10)
                oJson = JsonConvert.DeserializeObject<Dictionary<string, List<Dictionary<string, string>>>>(App.LoginInfo.Data);

            LoanData = new ObservableCollection<LoanItem>();
            var sMap2 = Comm.GetDictValue(oJson, "Loans");
            if (sMap2 != null && sMap2.Count > 0)
            {
                for (var i = 0; i < sMap2.Count; i++)
                {
                    var cs = new LoanItem();
                    var sMap = sMap2[i];
                    // LoanItem fields are reused: CustomerName holds the account number, which
                    // LoanItemSelected later sends as AccNumber, and TransactionDescription holds
                    // the product name.
                    cs.CustomerName = Comm.GetDictValue(sMap, "AccNumber");
                    cs.TransactionDescription = Comm.GetDictValue(sMap, "PrdName");
                    cs.TransactionAmount = Comm.GetDictValue(sMap, "LoanAmount");
                    cs.Date = Comm.ToDateDT(Comm.GetDictValue(sMap, "EPEDate"));
                    cs.IsCredited = false;
                    LoanData.Add(cs);
                }
            }

            InvestData = new ObservableCollection<LoanInfo>();
            sMap2 = Comm.GetDictValue(oJson, "Invest");
            if (sMap2 != null && sMap2.Count > 0)
            {
                for (var i = 0; i < sMap2.Count; i++)
                {
                    var cs = new LoanInfo();
                    var sMap = sMap2[i];
                    cs.AccName = Comm.GetDictValue(sMap, "AccName");
                    cs.AccNumber = Comm.GetDictValue(sMap, "AccNumber");
                    cs.LSAccount = Comm.GetDictValue(sMap, "LSAccount");
                    // Investments are stored as LoanInfo: the investment amount goes into
                    // loanAmount and the maturity amount into totalOutstanding; only the invested
                    // and interest amounts go through ToMoney, while maturity amount and rate keep
                    // the received text.
                    cs.loanAmount = Comm.GetDictValue(sMap, "InvestAmount").ToMoney();
                    cs.totalOutstanding = Comm.GetDictValue(sMap, "MaturityAmt");
                    cs.interestRate = Comm.GetDictValue(sMap, "IntRate");
                    cs.interestAmount = Comm.GetDictValue(sMap, "MaturityInt").ToMoney();
                    // Dates are converted with ToDateDT and shown in dd-MMM-yyyy form, a two-digit
                    // day, short month name and four-digit year.
                    cs.EPSDate = Comm.GetDictValue(sMap, "InvDate").ToDateDT().ToString("dd-MMM-yyyy");
                    cs.EPEDate = Comm.GetDictValue(sMap, "MaturityDate").ToDateDT().ToString("dd-MMM-yyyy");
                    InvestData.Add(cs);
                }
            }

            CASAInfo = new CASAItem();
            sMap2 = Comm.GetDictValue(oJson, "Profile");
            if (sMap2 != null && sMap2.Count > 0)
            {
                // Each profile entry overwrites AccName and Image, so with several entries the
                // last one wins.
                for (var i = 0; i < sMap2.Count; i++)
                {
                    var sMap = sMap2[i];
                    CASAInfo.AccName = Comm.GetDictValue(sMap, "FullName");
                    // The image address is App.BaseImageUrl with the CustImg value appended as it
                    // is, with no separator added.
                    CASAInfo.Image = App.BaseImageUrl + Comm.GetDictValue(sMap, "CustImg");
                }
            }


            LoanSelectedCommand = new Command((sender) => LoanItemSelected(sender));
            InvestSelectedCommand = new Command((sender) => InvestItemSelected(sender));

            ToggleMenu = new Command((sender) => TMenu(sender));

            InitDashboard = new Command(async () => { await ExecuteLoadItemsCommand(); });
        }
        /// <summary>
        /// IsBusy is set for the whole reload and cleared in finally, even when parsing throws; any
        /// exception is swallowed, leaving LoanData filled only as far as it got.
        /// </summary>
        async Task ExecuteLoadItemsCommand()
        {
            IsBusy = true;
            try
            {
                // Clearing the existing collection instead of replacing it keeps bindings on the
                // same ObservableCollection instance.
                LoanData.Clear();

                var oJson = new Dictionary<string, List<Dictionary<string, string>>>();
                if (App.LoginInfo.Data.Length > 10)
                    oJson = JsonConvert.DeserializeObject<Dictionary<string, List<Dictionary<string, string>>>>(App.LoginInfo.Data);
                var sMap2 = Comm.GetDictValue(oJson, "Loans");

                if (sMap2 != null && sMap2.Count > 0)
                {
                    for (var i = 0; i < 1; i++)
                    {
                        var cs = new LoanItem();
                        var sMap = sMap2[i];
                        cs.CustomerName = Comm.GetDictValue(sMap, "AccNumber");
                        cs.TransactionDescription = Comm.GetDictValue(sMap, "PrdName");
                        cs.TransactionAmount = Comm.GetDictValue(sMap, "LoanAmount");
                        cs.Date = Comm.ToDateDT(Comm.GetDictValue(sMap, "EPEDate"));
                        cs.IsCredited = false;
                        LoanData.Add(cs);
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async void LoanItemSelected(object selectedItem)
        {
            if (isOpeningItem) return;
            isOpeningItem = true;
            // The loading popup is pushed before the request and popped in the finally block, so
            // it closes after success, an error reply or an exception.
            await PopupNavigation.Instance.PushAsync(new LoadingPage("Please Wait..."));
            LoanItem itm = (LoanItem)selectedItem;
            // _itm starts as an empty LoanInfo, so a success reply with no loanInfo entries still
            // opens ViewLoan with blank fields; only the error paths set it to null.
            LoanInfo _itm = new LoanInfo();
            try
            {
                var data = new Dictionary<string, string>();
                data["userID"] = App.LoginInfo.userID;
                data["ApiKey"] = App.LoginInfo.ApiKey;
                data["AccNumber"] = itm.CustomerName;
                data["action"] = "ViewSchedule";
                data["ShortName"] = App.LoginInfo.ShortName;

                var headers = new Dictionary<string, string>();
                headers["Authorization"] = "EvbeRix";
                // The request sends the session's userID, ApiKey and ShortName with the account
                // number taken from the tapped item's CustomerName.
                Dictionary<string, string> resp = await Comm.Post(App.AppUrl, data);

                var status = Comm.GetDictValue(resp, "status");
                var message = Comm.GetDictValue(resp, "message");
                if (status.Equals("success"))
                {
                    var sdata = Comm.GetDictValue(resp, "data");
                    Dictionary<string, List<Dictionary<string, string>>> oJson = new Dictionary<string, List<Dictionary<string, string>>>();
                    List<Dictionary<string, string>> sMap2 = new List<Dictionary<string, string>>();
                    // The schedule arrives as a JSON string inside the reply's data field and is
                    // parsed with the same ten-character rule as the login data.
                    if (sdata.Length > 10)
                        oJson = JsonConvert.DeserializeObject<Dictionary<string, List<Dictionary<string, string>>>>(sdata);

                    sMap2 = Comm.GetDictValue(oJson, "loanInfo");
                    if (sMap2 != null && sMap2.Count > 0)
                    {
                        for (var i = 0; i < sMap2.Count; i++)
                        {
                            var cs = new LoanInfo();
                            var sMap = sMap2[i];
                            cs.AccName = Comm.GetDictValue(sMap, "AccName");
                            // AccNumber keeps the tapped account number, while LSAccount takes the
                            // AccNumber value from the reply; each entry replaces _itm, so the
                            // last one is shown.
                            cs.AccNumber = itm.CustomerName;
                            cs.LSAccount = Comm.GetDictValue(sMap, "AccNumber");
                            cs.PrdName = Comm.GetDictValue(sMap, "PrdName");
                            cs.Branch = Comm.GetDictValue(sMap, "Branch");
                            cs.LTermPeriod = Comm.GetDictValue(sMap, "LTermPeriod");
                            cs.loanAmount = Comm.GetDictValue(sMap, "loanAmount").ToMoney();
                            cs.interestRate = Comm.GetDictValue(sMap, "interestRate");
                            cs.interestAmount = Comm.GetDictValue(sMap, "interestAmount").ToMoney();
                            cs.totalOutstanding = Comm.GetDictValue(sMap, "totalOutstanding");
                            cs.EPSDate = Comm.GetDictValue(sMap, "EPSDate").ToDateDT().ToString("dd-MMM-yyyy");
                            cs.EPEDate = Comm.GetDictValue(sMap, "EPEDate").ToDateDT().ToString("dd-MMM-yyyy");
                            cs.terms = Comm.GetDictValue(sMap, "terms");
                            cs.loanFee = Comm.GetDictValue(sMap, "loanFee");
                            _itm = cs;
                        }
                    }
                }
                else
                {
                    Comm.Alert("Error", message, "OK");
                    _itm = null;
                }
            }
            catch (Exception ex)
            {
                Comm.Alert("Error", ex.Message, "OK");
                _itm = null;
            }
            finally
            {
                PopupNavigation.Instance.PopAsync();
            }
            // After an error alert or an exception, ViewLoan is not opened.
            if (_itm != null)
                await Application.Current.MainPage.Navigation.PushModalAsync(new NavigationPage(new Views.ViewLoan(_itm)));
            // The flag is cleared only after the modal push completes, so taps during navigation
            // are still ignored.
            isOpeningItem = false;
        }
        private async void InvestItemSelected(object selectedItem)
        {
            if (isOpeningItem) return;
            isOpeningItem = true;
            LoanInfo itm = (LoanInfo)selectedItem;
            // No request is made for investments: the LoanInfo built in the constructor is passed
            // to ViewInvest as it is.
            await Application.Current.MainPage.Navigation.PushModalAsync(new NavigationPage(new Views.ViewInvest(itm)));
            isOpeningItem = false;
        }
        void TMenu(object sender)
        {
            try
            {
                // When the main page is not a MasterDetailPage the cast gives null and nothing
                // happens; any exception while toggling is ignored.
                var mp = Application.Current.MainPage as MasterDetailPage;
                if (mp != null)
                {
                    mp.IsPresented = !mp.IsPresented;
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
