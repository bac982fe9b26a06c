/*
 * Carries a test notification as a type plus a string dictionary, marked as a data contract so
 * both values survive serialization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Repository.Domain.Model;

namespace Repository.Core.Repository.Notification.Test
{
  [DataContract]
  public class TestNotificationInfo
  {
    /// <summary>
    /// Key names share the BinaryDownload_ prefix; nothing in this class requires KeyValues to use
    /// them.
    /// </summary>
    public const string KEY_BINARY_ID = "BinaryDownload_ID";
    public const string KEY_BINARY_STATE = "BinaryDownload_State";
    public const string KEY_BINARY_FILE_ID = "BinaryDownload_FileID";
    public const string KEY_BINARY_CHUNK_AVAILABILITY = "BinaryDownload_ChunkAvailability";
    public const string KEY_BINARY_DOWNLOADED_BYTES = "BinaryDownload_DownloadedBytes";
    public const string KEY_BINARY_PROGRESS_PERCENT = "BinaryDownload_ProgressPercent";
    public const string KEY_BINARY_SIZE = "BinaryDownload_Size";
    public const string KEY_BINARY_HASH = "BinaryDownload_Hash";
    public const string KEY_BINARY_DOWNLOAD_ATTEMPT_TIME = "BinaryDownload_DownloadAttemptTime";
    public const string KEY_BINARY_DOWNLOAD_ATTEMPTS = "BinaryDownload_DownloadAttempts";
    public const string KEY_BINARY_BINARY_TYPE = "BinaryDownload_BinaryType";
    public const string KEY_BINARY_CHUNK_INDEX = "BinaryDownload_ChunkIndex";
    public const string KEY_BINARY_CHUNK_ORIGIN_HOST = "BinaryDownload_ChunkOriginHost";

    /// <summary>
    /// The dictionary reference is stored as given, so later changes the caller makes to it show
    /// through KeyValues.
    /// </summary>
    public TestNotificationInfo(TestNotificationType type, IDictionary<string, string> keyValues)
    {
      Type = type;
      KeyValues = keyValues;
    }

    /// <summary>
    /// DataMember on properties with private setters lets DataContractSerializer restore them
    /// during deserialization while other code cannot reassign them.
    /// </summary>
    [DataMember]
    public TestNotificationType Type { get; private set; }

    [DataMember]
    public IDictionary<string, string> KeyValues { get; private set; }
  }
}
