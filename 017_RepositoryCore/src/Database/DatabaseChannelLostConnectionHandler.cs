/*
 * Handler signature for a database channel's lost-connection event.
 */
namespace Repository.Core.Database
{
    public delegate void DatabaseChannelLostConnectionHandler(object sender, DatabaseChannelLostConnectionArgs args);
}
