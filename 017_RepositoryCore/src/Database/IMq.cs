/*
 * Internal message queue contract: it adds messages, deletes expired or superseded ones, and
 * consumes batches filtered by source, target and topics.
 */
namespace Repository.Core.Database
{
    interface IMq
    {
        bool VerifyConnection();
        void Add(MqMessage message);
        void DeleteExpired(out int deletedCount, int commandTimeoutSeconds);
        void DeleteAllBeforeLatestOfTopic(string source, string target, string topic, params string[] topicsToDelete);
        IMqConsumer Consume(string source, string target, int maxLimit, params string[] topics);
    }
}
