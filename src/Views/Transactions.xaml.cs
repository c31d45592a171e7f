/*
 * Code-behind for a page that binds a TransactionsViewModel and refreshes its list when an account
 * is picked or refresh is clicked. Picking an account stores its number in the shared
 * App.LoginInfo before calling RefreshList.
 */
using EvbeRix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.ComponentModel;
using System.Net.Http.Headers;
using System.Net.Http;
using Newtonsoft.Json;
using Xamarin.Essentials;
using EvbeRix.Models;

namespace EvbeRix.Views
{
    [DesignTimeVisible(false)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Transactions : ContentPage
    {
        /// <summary>
        /// The same instance is set as BindingContext, so the handlers act on the bound view model.
        /// </summary>
        TransactionsViewModel viewModel;
        public Transactions()
        {
            InitializeComponent();

            BindingContext = viewModel = new TransactionsViewModel();
        }
        private async void OnItemSelected(object sender, EventArgs args)
        {
            var selectedAcc = (CASAItem)((Picker)sender).SelectedItem;
            App.LoginInfo.AccNumber = selectedAcc.AccNumber;
            viewModel.RefreshList();
        }

        private async void Refresh_Clicked(object sender, EventArgs e)
        {
            viewModel.RefreshList();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The command is only replaced while TransData is empty, and it is assigned here, not
            // run.
            if (viewModel.TransData.Count == 0)
                viewModel.LoadItemsCommand = new Command(async () => await viewModel.ExecuteLoadItemsCommand());
        }
    }
}
