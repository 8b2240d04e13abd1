// Part of a plain stand-in of the Unity engine for running the game's scripts here.
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class UnityWebRequest : IDisposable
    {
        // Requests go through the proxy that UNITY_STANDIN_PROXY names, by default a closed port on this
        // machine, so that no run reaches the addresses the game names; loopback addresses are asked directly.
        static readonly HttpClient client = new HttpClient(new HttpClientHandler
        {
            Proxy = new WebProxy(Environment.GetEnvironmentVariable("UNITY_STANDIN_PROXY") ?? "http://127.0.0.1:9", true),
        }) { Timeout = Timeout.InfiniteTimeSpan };

        public string url { get; set; }
        public int timeout { get; set; }
        public long responseCode { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError => responseCode >= 400;

        public static UnityWebRequest Get(string url) => new UnityWebRequest { url = url };

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            Task.Run(async () =>
            {
                try
                {
                    using (var cts = new CancellationTokenSource())
                    {
                        if (timeout > 0)
                        {
                            cts.CancelAfter(TimeSpan.FromSeconds(timeout));
                        }
                        using (var response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, cts.Token))
                        {
                            responseCode = (long)response.StatusCode;
                        }
                    }
                }
                catch (Exception)
                {
                    isNetworkError = true;
                }
                op.done = true;
            });
            return op;
        }

        public void Dispose() { }
    }
}
