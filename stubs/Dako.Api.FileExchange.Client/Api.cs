// Stand-in for the file-exchange service maker's client library (see Client.cs).
using Dako.Api.FileExchange.Client.Client;
using Dako.Api.FileExchange.Client.Model;
using RestSharp;

namespace Dako.Api.FileExchange.Client.Api
{
    public class HealthApi
    {
        public HealthApi(Configuration configuration = null)
        {
            Configuration = configuration ?? Configuration.Default;
        }

        public Configuration Configuration { get; set; }

        /// <summary>Throws ApiException with the HTTP status (0: no answer) unless the service answers 200.</summary>
        public void Health()
        {
            var response = Configuration.ApiClient.CallApi<object>("health", Method.GET, null);
            if (response.StatusCode != 200)
                throw new ApiException(response.StatusCode, "Error calling Health: " + (response.ErrorMessage ?? "status " + response.StatusCode));
        }
    }

    /// <summary>
    /// The ...WithHttpInfo calls hand back every status in the response and throw ApiException only
    /// for 429 (request limit reached).
    /// </summary>
    public class ContainersApi
    {
        public ContainersApi(Configuration configuration = null)
        {
            Configuration = configuration ?? Configuration.Default;
        }

        public Configuration Configuration { get; set; }

        public ApiResponse<object> PutContainersWithHttpInfo(PutContainerRequest putContainerRequest)
        {
            return Configuration.ApiClient.CallApi<object>("containers", Method.PUT, putContainerRequest);
        }

        public ApiResponse<ContainerSet> FetchContainersWithHttpInfo(FetchContainerRequest fetchContainerRequest)
        {
            return Configuration.ApiClient.CallApi<ContainerSet>("containers/fetch", Method.POST, fetchContainerRequest);
        }
    }
}
