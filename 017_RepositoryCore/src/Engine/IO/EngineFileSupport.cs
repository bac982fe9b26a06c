/*
 * Builds binary request messages for an engine file service, sends each one through an
 * IEngineFileTransport and decodes the reply. Each public method packs its arguments into a body
 * of length-prefixed UTF-8 strings and BitConverter-encoded numbers, in host byte order.
 * ExecuteCommand puts an 8-byte Header in front of the body, and SendMessage reads back a reply
 * header and the body it announces. ValidateResponse then compares the reply code with the code
 * _operationResponseMap expects for that operation and turns engine error replies into exceptions.
 * The class keeps no state between calls except the transport.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Repository.Core.Engine.IO
{
    public class EngineFileSupport : IEngineFileSupport
    {
        /// <summary>
        /// Every command calls Send on this transport exactly once; nothing else is shared between
        /// calls.
        /// </summary>
        private readonly IEngineFileTransport _engineFileTransport;

        /// <summary>
        /// Engine error codes that ValidateResponse turns into specific exception types; each value
        /// must match the number the engine puts in an error reply body.
        /// </summary>
        private const int LOCERR_GENERIC_NOT_FOUND = 2;
        private const int LOCERR_GENERIC_CORRUPT_DATA = 11;
        private const int LOCERR_PERSISTENCE_DELETE_FAILED = 9002;
        private const int LOCERR_PERSISTENCE_NOT_FOUND = 9003;
        private const int LOCERR_SYNC_INVALID_OFFSET = 14000;

        public EngineFileSupport(IEngineFileTransport engineFileTransport)
        {
            _engineFileTransport = engineFileTransport;
        }

        /// <summary>
        /// Body order is appId, qrsId, engineObjectId, hash, then an 8-byte offset and a 4-byte
        /// count. Each Guid in default format is 36 characters, so it takes 40 bytes with its
        /// length prefix. The raw reply body is returned as read, without decoding.
        /// </summary>
        public byte[] GetChunk(Guid appId, Guid qrsId, string engineObjectId, string hash, long offset, uint count)
        {
            var messageBody = Combine(
                EncodeString(appId.ToString()),
                EncodeString(qrsId.ToString()),
                EncodeString(engineObjectId),
                EncodeString(hash),
                EncodeLong(offset),
                EncodeUnsignedInt(count));
            return ExecuteCommand(EngineFileSupport.Operation.GetChunk, messageBody);
        }

        public byte[] GetChunkFromTempFile(Guid appId, Guid qrsId, string tempFileId, long offset, uint count)
        {
            var messageBody = Combine(
                EncodeString(appId.ToString()),
                EncodeString(qrsId.ToString()),
                EncodeString(tempFileId),
                EncodeLong(offset),
                EncodeUnsignedInt(count));
            return ExecuteCommand(EngineFileSupport.Operation.GetChunkFromTempFile, messageBody);
        }

        /// <summary>
        /// The data length goes before the payload so that the receiver knows where the body ends.
        /// A null data array throws NullReferenceException on data.Length before anything is sent.
        /// </summary>
        public void SetChunk(Guid appId, Guid qrsId, string tempFileId, long offset, byte[] data)
        {
            var messageBody = Combine(
                EncodeString(appId.ToString()),
                EncodeString(qrsId.ToString()),
                EncodeString(tempFileId),
                EncodeLong(offset),
                EncodeUnsignedInt((uint)data.Length),
                data);
            ExecuteCommand(EngineFileSupport.Operation.SetChunk, messageBody);
        }

        /// <summary>
        /// The reply is read as one length-prefixed UTF-8 string, which is returned. Passing null
        /// for a string argument makes Encoding.UTF8.GetBytes throw ArgumentNullException.
        /// </summary>
        public string CreateObjectTempFile(Guid appId, Guid qrsId, string engineObjectId, long size, string hash, string attributes)
        {
            var messageBody = Combine(
                EncodeString(appId.ToString()),
                EncodeString(qrsId.ToString()),
                EncodeString(engineObjectId),
                EncodeLong(size),
                EncodeString(hash),
                EncodeString(attributes));
            var response = ExecuteCommand(EngineFileSupport.Operation.CreateObjectTempFile, messageBody);
            return DecodeString(response);
        }

        /// <summary>
        /// Uses the same layout as CreateObjectTempFile, with meta in the last field and operation
        /// code 34.
        /// </summary>
        public string CreateDataTempFile(Guid appId, Guid qrsId, string engineObjectId, long size, string hash, string meta)
        {
            var messageBody = Combine(
                EncodeString(appId.ToString()),
                EncodeString(qrsId.ToString()),
                EncodeString(engineObjectId),
                EncodeLong(size),
                EncodeString(hash),
                EncodeString(meta));
            var response = ExecuteCommand(EngineFileSupport.Operation.CreateDataTempFile, messageBody);
            return DecodeString(response);
        }

        /// <summary>
        /// The flag is sent as an 8-byte long holding 1 or 0, not as a single byte.
        /// </summary>
        public void CommitTempFile(Guid appId, Guid qrsId, string tempFileId, bool enforceRefresh)
        {
            var messageBody = Combine(
                EncodeString(appId.ToString()),
                EncodeString(qrsId.ToString()),
                EncodeString(tempFileId),
                EncodeLong(enforceRefresh ? 1 : 0));
            ExecuteCommand(EngineFileSupport.Operation.CommitTempFile, messageBody);
        }

        public void DiscardTempFile(Guid appId, Guid qrsId, string tempFileId)
        {
            var messageBody = Combine(
                EncodeString(appId.ToString()),
                EncodeString(qrsId.ToString()),
                EncodeString(tempFileId));
            ExecuteCommand(EngineFileSupport.Operation.DiscardTempFile, messageBody);
        }

        /// <summary>
        /// Only the first 8 bytes of the reply are read as the size. A reply shorter than 8 bytes
        /// makes BitConverter.ToInt64 throw ArgumentException.
        /// </summary>
        public IEngineFileInfo GetFileInfo(Guid appId)
        {
            var messageBody = EncodeString(appId.ToString());
            var response = ExecuteCommand(EngineFileSupport.Operation.GetFileInfo, messageBody);
            return new EngineFileInfo(DecodeLong(response));
        }

        /// <summary>
        /// The request carries the same four fields as DeleteObject, and the reply is read as a
        /// single 8-byte size.
        /// </summary>
        public IEngineObjectInfo GetObjectInfo(Guid appId, Guid qrsId, string engineObjectId, string hash)
        {
            var messageBody = Combine(
                EncodeString(appId.ToString()),
                EncodeString(qrsId.ToString()),
                EncodeString(engineObjectId),
                EncodeString(hash));
            var response = ExecuteCommand(EngineFileSupport.Operation.GetObjectInfo, messageBody);
            return new EngineObjectInfo(DecodeLong(response));
        }

        public void DeleteObject(Guid appId, Guid qrsId, string engineObjectId, string hash)
        {
            var messageBody = Combine(
                EncodeString(appId.ToString()),
                EncodeString(qrsId.ToString()),
                EncodeString(engineObjectId),
                EncodeString(hash));
            ExecuteCommand(EngineFileSupport.Operation.DeleteObject, messageBody);
        }

        public void DeleteApp(Guid appId)
        {
            var messageBody = EncodeString(appId.ToString());
            ExecuteCommand(EngineFileSupport.Operation.DeleteApp, messageBody);
        }

        /// <summary>
        /// For a 40-byte body the header records 40, and the message sent is 48 bytes. C# evaluates
        /// arguments left to right, so SendMessage runs and fills responseMessage before it is
        /// passed to ValidateResponse. An operation missing from the map would throw
        /// KeyNotFoundException.
        /// </summary>
        private byte[] ExecuteCommand(EngineFileSupport.Operation operation, byte[] messageBody)
        {
            var header = new EngineFileSupport.Header(operation, messageBody.Length);
            var message = Combine(header.GetBytes(), messageBody);
            byte[] responseMessage;
            ValidateResponse(SendMessage(message, out responseMessage), responseMessage, _operationResponseMap[operation]);
            return responseMessage;
        }

        /// <summary>
        /// These byte values go into header byte 1 on the wire, so changing one breaks the
        /// protocol.
        /// </summary>
        private enum Operation : byte
        {
            GetChunk = (byte)1,
            GetChunkFromTempFile = (byte)2,
            SetChunk = (byte)3,
            CreateObjectTempFile = (byte)4,
            CreateDataTempFile = (byte)34,
            CommitTempFile = (byte)5,
            DiscardTempFile = (byte)6,
            GetFileInfo = (byte)7,
            GetObjectInfo = (byte)8,
            DeleteObject = (byte)9,
            DeleteApp = (byte)10
        }

        /// <summary>
        /// Each success code equals its operation code plus 100, for example 4 becomes 104 and 34
        /// becomes 134. A code of 255 marks an error reply, whose body starts with a signed 32-bit
        /// engine error code.
        /// </summary>
        private enum ResponseCode : byte
        {
            GetChunkResponse = (byte)101,
            GetChunkFromTempFileResponse = (byte)102,
            SetChunkResponse = (byte)103,
            CreateObjectTempFileResponse = (byte)104,
            CreateDataTempFileResponse = (byte)134,
            CommitTempFileResponse = (byte)105,
            DiscardTempFileResponse = (byte)106,
            GetFileInfoResponse = (byte)107,
            GetObjectInfoResponse = (byte)108,
            DeleteObjectResponse = (byte)109,
            DeleteAppResponse = (byte)110,
            Error = (byte)255
        }

        /// <summary>
        /// ExecuteCommand looks up the expected reply code here, so a new Operation needs an entry
        /// as well.
        /// </summary>
        private static readonly IDictionary<EngineFileSupport.Operation, EngineFileSupport.ResponseCode> _operationResponseMap = new Dictionary<EngineFileSupport.Operation, EngineFileSupport.ResponseCode>()
        {
            { EngineFileSupport.Operation.GetChunk, ResponseCode.GetChunkResponse },
            { EngineFileSupport.Operation.GetChunkFromTempFile, ResponseCode.GetChunkFromTempFileResponse },
            { EngineFileSupport.Operation.SetChunk, ResponseCode.SetChunkResponse },
            { EngineFileSupport.Operation.CreateObjectTempFile, ResponseCode.CreateObjectTempFileResponse },
            { EngineFileSupport.Operation.CreateDataTempFile, ResponseCode.CreateDataTempFileResponse },
            { EngineFileSupport.Operation.CommitTempFile, ResponseCode.CommitTempFileResponse },
            { EngineFileSupport.Operation.DiscardTempFile, ResponseCode.DiscardTempFileResponse },
            { EngineFileSupport.Operation.GetFileInfo, ResponseCode.GetFileInfoResponse },
            { EngineFileSupport.Operation.GetObjectInfo, ResponseCode.GetObjectInfoResponse },
            { EngineFileSupport.Operation.DeleteObject, ResponseCode.DeleteObjectResponse },
            { EngineFileSupport.Operation.DeleteApp, ResponseCode.DeleteAppResponse }
        };

        private class EngineFileInfo : IEngineFileInfo
        {
            public long Size { get; private set; }

            public EngineFileInfo(long size)
            {
                Size = size;
            }
        }

        private class EngineObjectInfo : IEngineObjectInfo
        {
            public long Size { get; private set; }

            public EngineObjectInfo(long size)
            {
                Size = size;
            }
        }

        /// <summary>
        /// The header is 8 bytes: byte 0 is the version, byte 1 is the operation or response code,
        /// bytes 2 and 3 are reserved zeros, and bytes 4 to 7 are the body length as an Int32.
        /// </summary>
        private class Header
        {
            private const byte CURRENT_VERSION = 1;
            /// <summary>
            /// A single static zero pair shared by all headers; GetBytes only copies it.
            /// </summary>
            private static readonly byte[] _reserveredBytes = new byte[2];
            public const int HEADER_LENGTH = 8;

            private byte Version { get; set; }
            public EngineFileSupport.Operation Operation { get; set; }
            public int MessageLength { get; set; }

            public Header(EngineFileSupport.Operation operation, int messageLength)
            {
                Version = CURRENT_VERSION;
                Operation = operation;
                MessageLength = messageLength;
            }

            /// <summary>
            /// Parses a reply header. Any version other than 1 throws, and for replies byte 1 holds
            /// a ResponseCode value that is stored through the Operation type.
            /// </summary>
            public Header(byte[] bytes)
            {
                Version = bytes[0];
                if (Version != CURRENT_VERSION)
                {
                    throw new NotImplementedException("Version not supported");
                }
                Operation = (EngineFileSupport.Operation)bytes[1];
                // _reserved = bytes[2-3]
                MessageLength = BitConverter.ToInt32(bytes, 4);
            }

            /// <summary>
            /// With MessageLength 40 on a little-endian host, the result is 01, the operation byte,
            /// 00 00, then 28 00 00 00.
            /// </summary>
            public byte[] GetBytes()
            {
                var bytes = BitConverter.GetBytes(MessageLength);
                var header = new byte[] { Version, (byte)Operation };
                return Combine(header, _reserveredBytes, bytes);
            }
        }

        /// <summary>
        /// Reads exactly 8 header bytes and then exactly MessageLength body bytes. Disposing the
        /// stream returned by Send closes the transport connection after each reply.
        /// </summary>
        private ResponseCode SendMessage(byte[] message, out byte[] responseMessage)
        {
            using (var stream = new MemoryStream(message))
            {
                using (var response = _engineFileTransport.Send(stream))
                {
                    var header = new Header(ReadBytes(response, Header.HEADER_LENGTH));
                    responseMessage = ReadBytes(response, header.MessageLength);
                    return (ResponseCode)header.Operation;
                }
            }
        }

        /// <summary>
        /// Loops because Stream.Read may return fewer bytes than requested. A return of 0 means the
        /// stream ended, and a short total throws IOException. A count of 0 returns an empty array
        /// without reading.
        /// </summary>
        private static byte[] ReadBytes(Stream stream, int count)
        {
            var bytes = new byte[count];
            var bytesRead = 0;
            while (count - bytesRead > 0)
            {
                var read = stream.Read(bytes, bytesRead, count - bytesRead);
                if (read == 0)
                {
                    break;
                }
                bytesRead += read;
            }

            if (bytesRead != count)
            {
                throw new IOException("Not all bytes read");
            }

            return bytes;
        }

        private static byte[] EncodeUnsignedInt(uint number)
        {
            return BitConverter.GetBytes(number);
        }

        private static uint DecodeUnsignedInt(byte[] bytes)
        {
            return BitConverter.ToUInt32(bytes, 0);
        }

        /// <summary>
        /// Used only to read the engine error code from an error reply body.
        /// </summary>
        private static int DecodeSignedInt(byte[] bytes)
        {
            return BitConverter.ToInt32(bytes, 0);
        }

        private static byte[] EncodeLong(long number)
        {
            return BitConverter.GetBytes(number);
        }

        private static long DecodeLong(byte[] bytes)
        {
            return BitConverter.ToInt64(bytes, 0);
        }

        /// <summary>
        /// The 4-byte prefix counts UTF-8 bytes, not characters, so "é" is written as prefix 2
        /// followed by two bytes.
        /// </summary>
        private static byte[] EncodeString(string theString)
        {
            var messageBytes = Encoding.UTF8.GetBytes(theString);
            var lengthBytes = EncodeUnsignedInt((uint)messageBytes.Length);
            return Combine(lengthBytes, messageBytes);
        }

        /// <summary>
        /// The length comes from the first 4 bytes, the string is read from offset 4, and any
        /// trailing bytes are ignored.
        /// </summary>
        private static string DecodeString(byte[] bytes)
        {
            var messageLength = (int)DecodeUnsignedInt(bytes);
            return Encoding.UTF8.GetString(bytes, 4, messageLength);
        }

        /// <summary>
        /// Sizes the result from the summed lengths and copies the arrays in argument order. Any
        /// null array throws.
        /// </summary>
        private static byte[] Combine(params byte[][] arrays)
        {
            var returnArray = new byte[arrays.Sum(a => a.Length)];
            var offset = 0;

            foreach (byte[] array in arrays)
            {
                Buffer.BlockCopy(array, 0, returnArray, offset, array.Length);
                offset += array.Length;
            }
            return returnArray;
        }

        /// <summary>
        /// A matching code returns silently. Error codes 2, 9002 and 9003 raise
        /// FileNotFoundException, 11 raises Exception, 14000 raises IndexOutOfRangeException, and
        /// any other error code raises IOException. A mismatch that is not an error reply raises
        /// InvalidDataException.
        /// </summary>
        private static void ValidateResponse(ResponseCode actualCode, byte[] actualMessage, ResponseCode expectedCode)
        {
            if (actualCode != expectedCode)
            {
                if (actualCode == ResponseCode.Error)
                {
                    var errorCode = DecodeSignedInt(actualMessage);
                    switch (errorCode)
                    {
                        case LOCERR_GENERIC_NOT_FOUND:
                        case LOCERR_PERSISTENCE_DELETE_FAILED:
                        case LOCERR_PERSISTENCE_NOT_FOUND:
                            throw new FileNotFoundException("Engine error code=" + errorCode);
                        case LOCERR_GENERIC_CORRUPT_DATA:
                            throw new Exception("Engine error code=" + errorCode);
                        case LOCERR_SYNC_INVALID_OFFSET:
                            throw new IndexOutOfRangeException("Engine error code=" + errorCode);
                        default:
                            throw new IOException("Engine error code=" + errorCode);
                    }
                }
                throw new InvalidDataException("Expected response code " + expectedCode + " but received " + actualCode);
            }
        }
    }
}
