/*
 * Declares an ABP module with no services of its own and no dependencies.
 */
using Volo.Abp.Modularity;

namespace Zalvotia.Ics.Face.Norvetix;

public class NorvetixDomainModule : AbpModule
{
}
