/*
 * Disposable client that sends data collection data.
 */
using System;

namespace Repository.Core.DataCollection
{
    public interface IDataCollectionClient : IDisposable
    {
        void SendData(DataCollectionData data);
    }
}
