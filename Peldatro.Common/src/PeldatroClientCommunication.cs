using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Peldatro.Common.Json;

namespace Peldatro.Common
{
    /// <summary>
    /// The HTTP client of the gateway. Paths are relative to PeldatroCommunication's GatewayHost and
    /// Prefix; bodies are JSON, read with JsonSettings unless a call hands in its own settings.
    /// Requests carry the headers added with AddHeader and, once set, Token as a bearer token. A
    /// reply that is not a success throws HttpRequestException with the status and the body.
    /// </summary>
    public static class PeldatroClientCommunication
    {
        private static readonly HttpClient _client = new HttpClient();
        private static readonly Dictionary<string, string> _headers = new Dictionary<string, string>();

        public static string Token { get; set; }

        public static void AddHeader(string name, string value)
        {
            _headers[name] = value;
        }

        /// <summary>
        /// Blocks until the reply is in; runs off the caller's thread, so a UI thread does not wait
        /// on itself.
        /// </summary>
        public static T HttpGet<T>(string url)
        {
            return Task.Run(() => HttpGetAsync<T>(url)).GetAwaiter().GetResult();
        }

        public static async Task<T> HttpGetAsync<T>(string url, JsonSerializerSettings settings = null)
        {
            return Read<T>(await SendAsync(HttpMethod.Get, url, null, settings), settings);
        }

        /// <summary>
        /// Returns the reply's body as it came.
        /// </summary>
        public static Task<string> HttpPostAsync(string url, object body, JsonSerializerSettings settings = null)
        {
            return SendAsync(HttpMethod.Post, url, body, settings);
        }

        public static async Task<T> HttpPostAsync<T>(string url, object body, JsonSerializerSettings settings = null)
        {
            return Read<T>(await SendAsync(HttpMethod.Post, url, body, settings), settings);
        }

        public static Task HttpPutAsync(string url, object body)
        {
            return SendAsync(HttpMethod.Put, url, body, null);
        }

        public static async Task<T> HttpDeleteAsync<T>(string url, JsonSerializerSettings settings = null)
        {
            return Read<T>(await SendAsync(HttpMethod.Delete, url, null, settings), settings);
        }

        private static async Task<string> SendAsync(HttpMethod method, string url, object body, JsonSerializerSettings settings)
        {
            using var request = new HttpRequestMessage(method, BuildUrl(url));
            foreach (var header in _headers)
            {
                request.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }

            if (!string.IsNullOrEmpty(Token))
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", Token);
            }

            if (body != null)
            {
                var json = JsonConvert.SerializeObject(body, settings ?? JsonSettings.JsonSerializerSettings);
                request.Content = new StringContent(json, Encoding.UTF8, "application/json");
            }

            using var response = await _client.SendAsync(request).ConfigureAwait(false);
            var content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
            {
                throw new HttpRequestException($"{(int)response.StatusCode} {method} {url}: {content}");
            }

            return content;
        }

        private static string BuildUrl(string url)
        {
            if (string.IsNullOrEmpty(PeldatroCommunication.GatewayHost))
            {
                throw new InvalidOperationException("The gateway host is not set.");
            }

            var prefix = (PeldatroCommunication.Prefix ?? string.Empty).TrimEnd('/');
            return PeldatroCommunication.GatewayHost.TrimEnd('/') + prefix + (url.StartsWith("/") ? url : "/" + url);
        }

        private static T Read<T>(string content, JsonSerializerSettings settings)
        {
            return string.IsNullOrEmpty(content) ? default : JsonConvert.DeserializeObject<T>(content, settings ?? JsonSettings.JsonSerializerSettings);
        }
    }
}
