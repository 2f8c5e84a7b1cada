/*
 * Contract for sync items that push data from a given Session.
 */
using Soneta.Business;

namespace dorbenor.webcon.core.Sync;

public interface IPushSyncItem
{
    void Push(Session session);
}
