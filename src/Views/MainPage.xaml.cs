/*
 * Builds the app's main drawer page: a list of menu titles feeds the drawer, and selecting one
 * routes by its exact title string to a screen, a modal page or a logout. The logo is chosen once
 * at construction and exposed through the page itself as binding source, and a messaging
 * subscription lets other code toggle the drawer.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace EvbeRix.Views
{
	[DesignTimeVisible(false)]
	public partial class MainPage : MasterDetailPage
	{
		/// <summary>
		/// Has no change notification, so XAML bindings only see the value present when
		/// BindingContext is assigned.
		/// </summary>
		public  string Logo { set; get; }

		public MainPage()
		{
			InitializeComponent();

			MasterBehavior = MasterBehavior.Popover;

			navigationDrawerList.ItemsSource = GetMasterPageLists();

			if(Services.Comm.isEmpty(App.LoginInfo.Logo,5))
			{
				Logo = "bmlogo.png";
			}
			else
			{
				Logo = App.LoginInfo.Logo;
			}
			// Assigned after Logo so the binding reads the chosen logo rather than null.
			BindingContext = this;
			

			// Anything sending "OpenMaster" with a MainPage sender flips the drawer, opening it if
			// closed and closing it if open.
			MessagingCenter.Subscribe<MainPage>(this, "OpenMaster", sender =>
			{
				IsPresented = !IsPresented;
			});
		}

		/// <summary>
		/// Matches on the item's Title text, so renaming a title in GetMasterPageLists without
		/// changing its case sends it to the default alert, as "Pay Bills" does now.
		/// </summary>
		void OnMenuSelected(object sender, SelectedItemChangedEventArgs e)
		{

			Services.GConstants.resetCount();

			if (e.SelectedItem != null)
			{
				switch (((MasterPageList)e.SelectedItem).Title)
				{
					case "Home":
						Services.Comm.Goto("home");
						IsPresented = false;
						break;
					case "Setting":
						Detail.Navigation.PushAsync(new AboutPage());
						IsPresented = false;
						break;
					case "Change Password":
						Application.Current.MainPage.Navigation.PushModalAsync(new NavigationPage(new ChangePassword()));
						IsPresented = false;
						break;
					case "Loans":
						Services.Comm.Goto("loans");
						IsPresented = false;
						break;
					case "Logout":
						// Replacing the root page discards this page, so the drawer is not closed
						// here.
						Application.Current.MainPage = new NavigationPage(new Forms.TabbedForm());
						break;
					case "Make Deposit":
						Services.Comm.Goto("wallet2acc//");
						IsPresented = false;
						break;
					case "Make Withdrawal":
						Services.Comm.Goto("acc2wallet//");
						IsPresented = false;
						break;
					case "Account Transfer":
						Services.Comm.Goto("transfer//");
						IsPresented = false;
						break;
					case "Buy Airtime":
						Services.Comm.Goto("buyairtime");
						IsPresented = false;
						break;
					case "Investments":
						Services.Comm.Goto("invest");
						IsPresented = false;
						break;
					case "Shares":
						Application.Current.MainPage.Navigation.PushModalAsync(new NavigationPage(new Shares()));
						IsPresented = false;
						break;
					default:
						Services.Comm.Alert("Notification", "Feature not enabled on your account!", "OK");
						IsPresented = false;
						break;
				}

				// Clearing the selection fires this handler again with null, which the null check
				// skips, and lets the same item be picked twice.
				navigationDrawerList.SelectedItem = null;
			}
		}

		List<MasterPageList> GetMasterPageLists()
		{
			var masterPageItems = new List<MasterPageList>
			{
				new MasterPageList { Title = "Home",Icon="home_icon.png" },

				new MasterPageList { Title = "Make Deposit",Icon="deposit.png" },
				new MasterPageList { Title = "Make Withdrawal",Icon="withdraw.png" },
				new MasterPageList { Title = "Account Transfer",Icon="transfer.png" },
				new MasterPageList { Title = "Loans",Icon="loan_icon.png" },
				new MasterPageList { Title = "Investments",Icon="invest_icon.png" },
				new MasterPageList { Title = "Buy Airtime",Icon="airtime_icon.png" },
				new MasterPageList { Title = "Pay Bills",Icon="paybills_icon.png" },
				new MasterPageList { Title = "Change Password",Icon="change_password.png" },
				new MasterPageList { Title = "Logout",Icon="logout_icon.png" },
			};
			return masterPageItems;
		}

		public class MasterPageList
		{
			public string Title { get; set; }
			public string Icon { get; set; }
		}
	}
}
