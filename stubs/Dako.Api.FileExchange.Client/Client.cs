// Stand-in for the file-exchange service maker's client library, which is not to be had here.
// Written from its callers in TachoSync (src/Worker.cs, src/FrmProxySettings.cs) with only the
// members they use; it does real HTTP with RestSharp against Configuration.BasePath.
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using RestSharp;

namespace Dako.Api.FileExchange.Client.Client
{
    /// <summary>
    /// Where and as whom the APIs call: base address, Basic credentials, user agent and the headers
    /// sent with every request. An API made without one uses Default.
    /// </summary>
    public class Configuration
    {
        public static Configuration Default { get; set; } = new Configuration();

        public Configuration()
        {
            ApiClient = new ApiClient(this);
        }

        public string BasePath { get; set; }
        public string UserAgent { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public ApiClient ApiClient { get; set; }
        public IDictionary<string, string> DefaultHeader { get; } = new Dictionary<string, string>();

        public void AddDefaultHeader(string key, string value)
        {
            DefaultHeader[key] = value;
        }
    }

    /// <summary>
    /// Sends one JSON request through RestClient (whose Proxy a caller may set) and returns the
    /// HTTP status with the decoded body; a status of 0 means no answer came.
    /// </summary>
    public class ApiClient
    {
        private readonly Configuration configuration;

        public ApiClient(Configuration configuration)
        {
            this.configuration = configuration;
        }

        public RestClient RestClient { get; set; } = new RestClient();

        public ApiResponse<T> CallApi<T>(string path, Method method, object body)
        {
            RestClient.BaseUrl = new Uri(configuration.BasePath);
            RestClient.UserAgent = configuration.UserAgent;
            var request = new RestRequest(path, method);
            foreach (var header in configuration.DefaultHeader)
                request.AddHeader(header.Key, header.Value);
            string credentials = configuration.Username + ":" + configuration.Password;
            request.AddHeader("Authorization", "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(credentials)));
            if (body != null)
                request.AddParameter("application/json", JsonConvert.SerializeObject(body), ParameterType.RequestBody);

            IRestResponse response = RestClient.Execute(request);
            int status = (int)response.StatusCode;
            if (status == 429)
                throw new ApiException(status, "Error calling " + path + ": request limit reached");
            T data = default(T);
            if (status == 200 && !string.IsNullOrEmpty(response.Content))
                data = JsonConvert.DeserializeObject<T>(response.Content);
            return new ApiResponse<T>(status, data, response.ErrorMessage);
        }
    }

    public class ApiResponse<T>
    {
        public ApiResponse(int statusCode, T data, string errorMessage = null)
        {
            StatusCode = statusCode;
            Data = data;
            ErrorMessage = errorMessage;
        }

        public int StatusCode { get; }
        public T Data { get; }
        public string ErrorMessage { get; }
    }

    public class ApiException : Exception
    {
        public ApiException(int errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        /// <summary>The HTTP status, or 0 when the service did not answer.</summary>
        public int ErrorCode { get; }
    }
}
