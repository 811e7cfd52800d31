// Stand-in for UnityEngine.Networking.UnityWebRequest: a real HTTP GET through HttpClient, run in
// the background so that polling isDone ends.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequest
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly string url;
        Task task;

        UnityWebRequest(string url) { this.url = url; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public bool isDone => task != null && task.IsCompleted;
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }

        /// <summary>
        /// The returned operation never sets isDone or progress here, unlike Unity's, which
        /// completes with the request. Poll this request's own isDone instead.
        /// </summary>
        public AsyncOperation Send()
        {
            task = Task.Run(async () =>
            {
                try
                {
                    var response = await client.GetAsync(url);
                    downloadHandler.text = await response.Content.ReadAsStringAsync();
                    isHttpError = !response.IsSuccessStatusCode;
                }
                catch (Exception e)
                {
                    isNetworkError = true;
                    error = e.Message;
                }
            });
            return new AsyncOperation();
        }
    }
}
