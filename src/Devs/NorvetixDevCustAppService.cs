/*
 * Sync records linking a device to a customer are read through the framework's read-only service
 * and written by a custom create that acts as an upsert. CreateAsync finds the device by serial
 * and raises its customer version. It then resolves the customer by numeric id or by async id.
 * Finally it inserts or updates the one record for that device and customer, copying the
 * customer's name, face, sex and card fields onto it. Listing can be filtered by device serial,
 * and GetAllListAsync returns every record of one device in last-update order.
 */
using Zalvotia.Ics.Face.Norvetix.Custs;
using Zalvotia.Ics.Face.Norvetix.Devs.Dtos;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.Face.Norvetix.Devs
{
    public class NorvetixDevCustAppService : ReadOnlyAppService<NorvetixDevCust, NorvetixDevCustDto, Guid, NorvetixDevCustPagedAndSortedResultRequestDto>, INorvetixDevCustAppService
    {
        private readonly ILogger<NorvetixDevCustAppService> _logger;
        private readonly INorvetixDevCustRepository _repository;
        private readonly INorvetixCustRepository _custRepository;
        private readonly INorvetixDevRepository _devRepository;

        protected override string GetPolicyName { get; set; } = "Norvetix.NorvetixDevCust";
        protected override string GetListPolicyName { get; set; } = "Norvetix.NorvetixDevCust";

        public NorvetixDevCustAppService(ILogger<NorvetixDevCustAppService> logger, INorvetixDevCustRepository repository, INorvetixCustRepository custRepository, INorvetixDevRepository devRepository) : base(repository)
        {
            _logger = logger;
            _repository = repository;
            _custRepository = custRepository;
            _devRepository = devRepository;
        }

        /// <summary>
        /// 新增一条操作信息
        /// </summary>
        public virtual async Task<NorvetixDevCustDto> CreateAsync(CreateNorvetixDevCustDto input)
        {
            var dev = await _devRepository.GetByDevSnAsync(input.DevSn);
            if (dev != null)
            {
                // The customer version rises before the customer is resolved, so it increments
                // even when no customer is found and null is returned; this method never saves the
                // device explicitly.
                dev.CustVer++;
                //查找Cust是否存在
                NorvetixCust cust;
                // A positive CustId takes precedence; zero or a negative value falls back to a
                // lookup by AsyncId.
                if (input.CustId > 0)
                {
                    cust = await _custRepository.GetAsync(input.CustId);
                }
                else
                {
                    cust = await _custRepository.GetByAsyncIdAsync(input.AsyncId);
                }
                if (cust != null)
                {
                    //是否存在
                    var devCust = await _repository.GetAsync(input.DevSn, cust.Id);
                    if (devCust == null)
                    {
                        //新增同步记录
                        devCust = ObjectMapper.Map<CreateNorvetixDevCustDto, NorvetixDevCust>(input);
                        devCust.Status = input.Status;
                        devCust.CustId = cust.Id;
                        devCust.CustName = cust.CustName;
                        devCust.FaceId = cust.FaceId;
                        devCust.LastUpdateTime = DateTime.Now;
                        devCust.CustSex = cust.CustSex;
                        devCust.CardNo = cust.CardNo;
                        // A new pair starts at version 0, and each later call for the same device
                        // and customer adds one, so the third call leaves Ver at 2.
                        devCust.Ver = 0;
                        devCust.CreateTime = DateTime.Now;
                        devCust = await _repository.InsertAsync(devCust);
                    }
                    else
                    {
                        //修改同步
                        devCust.Status = input.Status;
                        devCust.LastUpdateTime = DateTime.Now;
                        devCust.CustId = cust.Id;
                        devCust.CustName = cust.CustName;
                        devCust.FaceId = cust.FaceId;
                        devCust.CustSex = cust.CustSex;
                        devCust.CardNo = cust.CardNo;
                        devCust.Ver++;
                        devCust = await _repository.UpdateAsync(devCust);
                    }
                    return await MapToGetListOutputDtoAsync(devCust);
                }

            }

            // Null is returned when the device serial is unknown or no customer matches.
            return null;
        }

        protected override async Task<IQueryable<NorvetixDevCust>> CreateFilteredQueryAsync(NorvetixDevCustPagedAndSortedResultRequestDto input)
        {
            // A null or empty DevSn leaves the query unfiltered.
            return (await base.CreateFilteredQueryAsync(input)).WhereIf(!string.IsNullOrEmpty(input.DevSn), x => x.DevSn == input.DevSn);
        }

        public async Task<List<NorvetixDevCustDto>> GetAllListAsync(string devSn)
        {            
            var dbDatas = _repository.Where(x => x.DevSn == devSn).OrderBy(x => x.LastUpdateTime).ToList();
            return await MapToGetListOutputDtosAsync(dbDatas);
        }
    }
}
