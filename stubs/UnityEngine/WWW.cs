// Stand-in for Unity's WWW and WWWForm (UnityEngine): a real HTTP request through a new .NET
// HttpClient each, which honours the http_proxy setting (HttpClient.DefaultProxy as it is then).
// `yield return www` runs it as a nested coroutine that waits until the request is done (at most
// 10 seconds), so runs stay deterministic.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Task request;
        byte[] data = new byte[0];

        public WWW(string url) => request = Fetch(url, null);

        public WWW(string url, WWWForm form) => request = Fetch(url, form);

        async Task Fetch(string url, WWWForm form)
        {
            try
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                using (var response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields)))
                {
                    data = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public override bool keepWaiting
        {
            get
            {
                request.Wait();
                return false;
            }
        }

        public string error { get; private set; }
        public string text => Encoding.UTF8.GetString(data);

        public void Dispose() { }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));

        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }
}

namespace UnityEngine.Networking
{
    // ADFbNative names this namespace but uses none of its members.
    internal static class NetworkingNamespace { }
}
