/*
 * Returns the printing service record for the local node, which is whatever the local service
 * lookup holds for PrintingService.
 */
using Repository.Core.Resource.Common;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    internal class PrintingServiceResource : IPrintingServiceResource
    {
        private readonly ILocalServiceLookup _localServiceLookup;

        public PrintingServiceResource(ILocalServiceLookup localServiceLookup)
        {
            _localServiceLookup = localServiceLookup;
        }

        public PrintingService GetLocal()
        {
            return _localServiceLookup.Get<PrintingService>();
        }
    }
}
