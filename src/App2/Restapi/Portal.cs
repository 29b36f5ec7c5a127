using Acr.UserDialogs;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace App2.Restapi
{
    /// <summary>
    /// The portal requests of the list, detail, sign-up and forgot-password pages: one client with
    /// the credentials, and the same loading dialog and alerts as the other pages.
    /// </summary>
    internal static class Portal
    {
        static HttpClient Client()
        {
            var client = new HttpClient(new HttpClientHandler());
            var ss = "API_USER:API_PASSWORD";
            ss = Convert.ToBase64String(Encoding.Default.GetBytes(ss));
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", ss);
            client.DefaultRequestHeaders.Add("X-API-KEY", "API_KEY_PLACEHOLDER");
            return client;
        }

        /// <summary>
        /// Gets the url, hands the answer to show and hides the loading dialog that the page showed;
        /// a refused request or a failure is alerted on the page.
        /// </summary>
        internal static async Task Get(Page page, string url, Action<JToken> show)
        {
            try
            {
                HttpResponseMessage response = await Client().GetAsync(url);
                if (response.IsSuccessStatusCode)
                {
                    show(JObject.Parse(await response.Content.ReadAsStringAsync()));
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    await page.DisplayAlert("Info", "No Data Found", "Ok");
                }
            }
            catch (Exception)
            {
                UserDialogs.Instance.HideLoading();
                await page.DisplayAlert("Alert", "Something Went Wrong..", "Got it!");
            }
        }

        /// <summary>
        /// Posts the form under the loading dialog; on success alerts the portal's message and closes
        /// the modal page, else alerts refused.
        /// </summary>
        internal static async Task Post(Page page, string url, Dictionary<string, string> form, string refused)
        {
            UserDialogs.Instance.ShowLoading("Loading...");
            try
            {
                var response = await Client().PostAsync(url, new FormUrlEncodedContent(form));
                UserDialogs.Instance.HideLoading();
                if (response.IsSuccessStatusCode)
                {
                    var message = JObject.Parse(await response.Content.ReadAsStringAsync())["message"];
                    await page.DisplayAlert("Success", message.ToString(), "Got it!");
                    await page.Navigation.PopModalAsync();
                }
                else
                {
                    await page.DisplayAlert("Alert", refused, "Got it!");
                }
            }
            catch (Exception)
            {
                UserDialogs.Instance.HideLoading();
                await page.DisplayAlert("Alert", "Something Went Wrong..", "Got it!");
            }
        }
    }
}
