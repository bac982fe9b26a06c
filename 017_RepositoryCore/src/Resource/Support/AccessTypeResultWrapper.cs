using System;
using System.Linq;
using Repository.Domain.Model;

namespace Repository.Core.Resource.Support {
    /// <summary>
    /// Simple wrapper around result structure.
    /// Also assists other handler to determine when the final result is reach and by what criteria which we can control.
    /// Also keeps track of who processed the multiple result codes for better debugging.
    /// </summary>
    public class AccessTypeResultWrapper {
        public AccessTypeResultWrapper(bool processingDone, AccessTypeResult result, Guid accessTypeId) {
            ProcessingDone = processingDone;
            Result = result;
            EntityId = accessTypeId;
        }

        public bool ProcessingDone { get; }
        public AccessTypeResult Result { get; }
        public AccessTypeResultCodeEnum ResultCode => Result.AccessTypeResultCode;
        public Guid EntityId { get; }
        
        /// <summary>
        /// Also raises the caller's flag whenever the code is MaxParallelSessionsExceeded, even
        /// when the result is not final, so the flag survives across several results.
        /// </summary>
        public bool Final(ref bool maxParallelSessionsExceeded, params AccessTypeResultCodeEnum[] notConsideredFinal) {
            if (ResultCode == AccessTypeResultCodeEnum.MaxParallelSessionsExceeded) {
                maxParallelSessionsExceeded = true;
            }
            
            // Final only when processing is done and the code is not one the caller excluded; with
            // no exclusions given, ProcessingDone alone decides.
            return ProcessingDone && !notConsideredFinal.Contains(ResultCode);
        }
    }
}
