/*
 * Shows one hospital's details. The constructor stores the hospital id, and each time the page
 * appears it requests that hospital with Basic auth and an API-key header, reads the "hospitals"
 * object from the JSON reply and copies its fields into the page's labels. Request or parse
 * failures hide the loading dialog and show an alert. The toolbar handlers either sign out or push
 * other pages.
 */
using App2.Restapi;
using Newtonsoft.Json.Linq;
using Acr.UserDialogs;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Garvotor;

namespace App2
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HospitalSingledetails : ContentPage
	{
		/// <summary>
		/// Static, so it is shared by every instance: building a new page overwrites the id that an
		/// existing page reloads with.
		/// </summary>
		private static string _HID;
		const string LoginWebServiceUrldoctor = "https://hospital-portal.example//api/index/Hospital";

		public HospitalSingledetails(string HID)
		{
			// A null HID throws here, before the page is built.
			_HID = HID.ToString();
			InitializeComponent();
		}

		/// <summary>
		/// Runs on every appearance, including returning from a pushed page, so the details are
		/// fetched again each time.
		/// </summary>
		protected async override void OnAppearing()                                                                             //What happens when page appears
		{
			try
			{
				String HospitalID = _HID.ToString();

				var client = new HttpClient(new HttpClientHandler());
				String authToken = "API_USER" + ":" + "API_PASSWORD";
				authToken = Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(authToken));
				client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", authToken);
				client.DefaultRequestHeaders.Add("X-API-KEY".ToString(), "YOUR_API_KEY".ToString());
				var id = userDetails.UId.ToString();
				try
				{
					HttpResponseMessage response = await client.GetAsync("https://hospital-portal.example//api/index/Hospital?hospital_id=" + HospitalID ?? "");
					if (response.IsSuccessStatusCode)
					{
						var resultString = await response.Content.ReadAsStringAsync();
						// If "hospitals" or any key read below is missing, the chain of indexing
						// and ToString calls throws, and the inner catch shows the alert.
						var result = JObject.Parse(resultString)["hospitals"];
						var HName_result = result["name"];
						var HEmail_result = result["email"];
						var HMob_result = result["phone_number"];
						var HAddress_result = result["address"];
						var HDesrip_result = result["description"];
						var md = result["md_name"].ToString();
						var md_contact = result["md_contact_number"].ToString();
						var HCountry_result = result["country_name"];
						var HState_result = result["state_name"];
						var HDistrict_result = result["district_name"];
						var HCity_result = result["city_name"];

						namel.Text = HName_result.ToString();
						Description.Text = HDesrip_result.ToString();
						Address.Text = HAddress_result.ToString();
						Email.Text = HEmail_result.ToString();
						Mobile.Text = HMob_result.ToString();
						Country.Text = HCountry_result.ToString();
						State.Text = HState_result.ToString();
						District.Text = HDistrict_result.ToString();
						City.Text = HCity_result.ToString();
						
						
						UserDialogs.Instance.HideLoading();
						
					}
					else
					{
						UserDialogs.Instance.HideLoading();
                        // A non-success status means the id gave no record.
                        await DisplayAlert("Info", "No Data Found", "Ok");
                    }
				}
				catch (Exception)
				{
					UserDialogs.Instance.HideLoading();
					await DisplayAlert("Alert", "Something Went Wrong..", "Got it!");
				}
			}
			catch (Exception)
			{
				// Reached only by failures before the request, such as a null id or user id, and
				// it shows no alert.
				UserDialogs.Instance.HideLoading();
			}
		}

		async void Signout_Clicked(object sender, System.EventArgs e)
		{
			Temp.loggedin = false;
			userDetails.Id = "";
			// Name is removed only when ID is stored.
			if (Application.Current.Properties.ContainsKey("ID"))
			{
				Application.Current.Properties.Remove("ID");
				Application.Current.Properties.Remove("Name");
			}

			// Replacing the main page drops the whole navigation stack, so Back cannot return to
			// this signed-in page.
			Application.Current.MainPage = new MainPage();
		}
		async void Changepasss_Clicked(object sender, System.EventArgs e)
		{
			await Navigation.PushAsync(new ChangePassword());
		}
		async void Notify_Clicked(object sender, System.EventArgs e)
		{
			await Navigation.PushAsync(new Notification());

		}

		async void ToolbarItem_Clicked(object sender, System.EventArgs e)
		{
			await Navigation.PushAsync(new MessagesPage());

		}

	}
}
