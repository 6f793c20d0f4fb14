using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using RaldaVio.Common.Response;
using UnityEditor;

namespace RaldaVio.SDK.Managers
{
    /// <summary>
    /// Sends GET requests to the platform's server and hands the answer to the callback on the next
    /// editor update, as a web request answers on a later frame. An HTTP error or a server that can't
    /// be reached gives a FAILED response, never an exception.
    /// </summary>
    public static class NetworkManager
    {
        private static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public static void CreateGetRequest(string url, Action<ResponseObject> callback, string token)
        {
            Deliver(Get(url, token), callback);
        }

        /// <summary>
        /// Previews are public, so no token is sent.
        /// </summary>
        public static void TryLoadBundlePreview(string url, Action<ResponseObject> callback)
        {
            Deliver(Get(url, null), callback);
        }

        private static void Deliver(ResponseObject response, Action<ResponseObject> callback)
        {
            EditorApplication.CallbackFunction deliver = null;
            deliver = () =>
            {
                EditorApplication.update -= deliver;
                callback?.Invoke(response);
            };
            EditorApplication.update += deliver;
        }

        private static ResponseObject Get(string url, string token)
        {
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Get, url);
                if (!string.IsNullOrEmpty(token))
                {
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
                }

                using (HttpResponseMessage response = _client.Send(request))
                using (var body = new MemoryStream())
                {
                    response.Content.ReadAsStream().CopyTo(body);
                    byte[] rawData = body.ToArray();
                    string data = Encoding.UTF8.GetString(rawData);

                    if (response.IsSuccessStatusCode)
                    {
                        return new ResponseObject(data, rawData);
                    }

                    return new ResponseObject(new ResponseError(ReadTitle(data) ?? response.ReasonPhrase,
                        (int)response.StatusCode, url), data);
                }
            }
            catch (Exception e)
            {
                return new ResponseObject(new ResponseError(e.Message, 0, url), null);
            }
        }

        /// <summary>
        /// The server's error body is {"Title": ..., "Status": ...}; any other body has no title.
        /// </summary>
        private static string ReadTitle(string data)
        {
            try
            {
                using (JsonDocument document = JsonDocument.Parse(data))
                {
                    return document.RootElement.TryGetProperty("Title", out JsonElement title) ? title.GetString() : null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
