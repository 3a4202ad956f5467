// Stand-in for the file-exchange service maker's client library (see Client.cs): the request and
// answer bodies, sent as JSON (byte arrays as base64, enums as numbers).
using System.Collections.Generic;

namespace Dako.Api.FileExchange.Client.Model
{
    /// <summary>Names the company whose containers are sent or fetched.</summary>
    public class CompanySelector
    {
        public string Token { get; set; }
    }

    public class TransferContainer
    {
        public string Filename { get; set; }
        public byte[] BinaryData { get; set; }
    }

    public class PutContainerRequest
    {
        public PutContainerRequest(CompanySelector companySelector, List<TransferContainer> containers)
        {
            CompanySelector = companySelector;
            Containers = containers;
        }

        public CompanySelector CompanySelector { get; set; }
        public List<TransferContainer> Containers { get; set; }
    }

    public class ContainerFilter
    {
        public enum ContainerTypeEnum
        {
            _3 = 3
        }

        /// <summary>Only containers with a counter above this one are fetched.</summary>
        public int? CounterBegin { get; set; }
        public ContainerTypeEnum? ContainerType { get; set; }
    }

    public class FetchContainerRequest
    {
        /// <summary>1: DLC, 2: DDD, 3: G1/C1B/V1B, 5: TGD.</summary>
        public enum FileFormatEnum
        {
            _1 = 1,
            _2 = 2,
            _3 = 3,
            _5 = 5
        }

        public CompanySelector CompanySelector { get; set; }
        public ContainerFilter ContainerFilter { get; set; }
        public int? Limit { get; set; }
        public FileFormatEnum? FileFormat { get; set; }
    }

    /// <summary>One page of containers; LastContainerID is the counter to start the next page after.</summary>
    public class ContainerSet
    {
        public List<TransferContainer> Containers { get; set; }
        public int? LastContainerID { get; set; }
        public bool? MoreContainersAvailable { get; set; }
    }
}
