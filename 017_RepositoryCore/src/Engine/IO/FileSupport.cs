/*
 * Declares engine file access: size info for files and objects, a stream transport, and chunked
 * file operations. Each chunked operation is keyed by an app ID and a second GUID. Reads take an
 * offset and count, while writes go to a temp file created for either an object or data. That temp
 * file is then committed or discarded.
 */
using System;
using System.IO;

namespace Repository.Core.Engine.IO
{
    public interface IEngineObjectInfo
    {
        long Size { get; }
    }

    public interface IEngineFileInfo
    {
        long Size { get; }
    }

    public interface IEngineFileTransport
    {
        Stream Send(Stream stream);
    }

    public interface IEngineFileSupport
    {
        /// <summary>
        /// Count is unsigned, so a negative chunk length cannot be requested.
        /// </summary>
        byte[] GetChunk(Guid appId, Guid qrsId, string engineObjectId, string hash, long offset, uint count);
        byte[] GetChunkFromTempFile(Guid appId, Guid qrsId, string tempFileId, long offset, uint count);
        void SetChunk(Guid appId, Guid qrsId, string tempFileId, long offset, byte[] data);
        string CreateObjectTempFile(Guid appId, Guid qrsId, string engineObjectId, long size, string hash, string attributes);
        string CreateDataTempFile(Guid appId, Guid qrsId, string engineObjectId, long size, string hash, string meta);
        void CommitTempFile(Guid appId, Guid qrsId, string tempFileId, bool enforceRefresh);
        void DiscardTempFile(Guid appId, Guid qrsId, string tempFileId);
        IEngineFileInfo GetFileInfo(Guid appId);
        IEngineObjectInfo GetObjectInfo(Guid appId, Guid qrsId, string engineObjectId, string hash);
        void DeleteObject(Guid appId, Guid qrsId, string engineObjectId, string hash);
        void DeleteApp(Guid appId);
    }
}
