using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace EvbeRix.Services
{
    /// <summary>
    /// What the view models share: alerts, requests to the bank's API and reading their answers,
    /// and the institution's web pages.
    /// </summary>
    public static class Comm
    {
        static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// Shown from the main thread once it is free, so App() can call it before MainPage exists.
        /// </summary>
        public static void Alert(string title, string message, string button)
        {
            Device.BeginInvokeOnMainThread(() => Application.Current.MainPage.DisplayAlert(title, message, button));
        }

        /// <summary>
        /// Posts the fields as a form and returns the fields of the JSON answer. A request that
        /// fails gives status "error" and a message that says why.
        /// </summary>
        public static async Task<Dictionary<string, string>> Post(string url, Dictionary<string, string> fields)
        {
            try
            {
                var response = await client.PostAsync(url, new FormUrlEncodedContent(fields)).ConfigureAwait(false);
                response.EnsureSuccessStatusCode();
                var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                return JsonConvert.DeserializeObject<Dictionary<string, string>>(body);
            }
            catch (Exception ex)
            {
                return new Dictionary<string, string> { { "status", "error" }, { "message", "The bank could not be reached: " + ex.Message } };
            }
        }

        /// <summary>
        /// The rows under the key, or null when the key is absent.
        /// </summary>
        public static List<Dictionary<string, string>> GetDictValue(Dictionary<string, List<Dictionary<string, string>>> map, string key)
        {
            return map != null && map.TryGetValue(key, out var value) ? value : null;
        }

        /// <summary>
        /// The text under the key, or "" when the key is absent.
        /// </summary>
        public static string GetDictValue(Dictionary<string, string> map, string key)
        {
            return map != null && map.TryGetValue(key, out var value) && value != null ? value : "";
        }

        /// <summary>
        /// True when the text is missing or, trimmed, shorter than the minimum length.
        /// </summary>
        public static bool isEmpty(string text, int minLength)
        {
            return text == null || text.Trim().Length < minLength;
        }

        /// <summary>
        /// Reads a date such as "2025-03-05"; text that is no date gives DateTime.MinValue.
        /// </summary>
        public static DateTime ToDateDT(this string text)
        {
            DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date);
            return date;
        }

        /// <summary>
        /// Opens the signed-in institution's web page at the route in the phone's browser.
        /// </summary>
        public static void Goto(string route)
        {
            Device.OpenUri(new Uri(App.FlexiUrl + route));
        }
    }
}
