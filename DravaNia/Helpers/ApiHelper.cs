using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Plugin.FirebaseAuth;

namespace DravaNia.Helpers
{
    /// <summary>
    /// Calls the game server: a path (with or without a leading "/") under the server address,
    /// the body as JSON, the signed-in user's bearer token.
    /// </summary>
    public class ApiHelper
    {
        private readonly HttpClient client;
        private string token;

        public ApiHelper(string serverAddress)
        {
            client = new HttpClient { BaseAddress = new Uri(serverAddress) };
        }

        /// <summary>
        /// Each call takes the ID token of Firebase's current user; a set token is sent only while
        /// nobody is signed in (after logout's placeholder, a later sign-in is not held back by it).
        /// </summary>
        public void SetToken(string token)
        {
            this.token = token;
        }

        public Task<HttpResponseMessage> CallAPI(string path, object body)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, Address(path))
            {
                Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json")
            };
            return Send(request);
        }

        public Task<HttpResponseMessage> CallAPI(string path, HttpMethod method)
        {
            return Send(new HttpRequestMessage(method, Address(path)));
        }

        private Uri Address(string path)
        {
            return new Uri(client.BaseAddress, path.TrimStart('/'));
        }

        private async Task<HttpResponseMessage> Send(HttpRequestMessage request)
        {
            // A server on this machine can answer before the caller reaches its await; the caller
            // resumes later, as it does over a real network.
            await Task.Yield();
            string bearer = token;
            if (CrossFirebaseAuth.Current.Instance.CurrentUser != null)
            {
                bearer = await CrossFirebaseAuth.Current.Instance.CurrentUser.GetIdTokenAsync(false);
            }
            if (bearer != null)
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", bearer);
            }
            try
            {
                return await client.SendAsync(request);
            }
            catch (HttpRequestException)
            {
                // No server to reach: the caller handles it as the non-OK answer it checks for.
                return new HttpResponseMessage(System.Net.HttpStatusCode.ServiceUnavailable);
            }
        }
    }
}
