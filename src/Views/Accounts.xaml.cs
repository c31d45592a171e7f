/*
 * Code-behind for a Xamarin.Forms page whose layout is defined in XAML and compiled ahead of time.
 */
using System;
using System.Net.Http;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using EvbeRix.ViewModels;
using EvbeRix.Services;

namespace EvbeRix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Accounts : ContentPage
    {
        public Accounts()
        {
            // Builds the XAML-defined controls, so named elements from the markup are null until
            // this call runs.
            InitializeComponent();
        }

        private async void Refresh_Clicked(object sender, EventArgs e)
        {
        }
    }
}
