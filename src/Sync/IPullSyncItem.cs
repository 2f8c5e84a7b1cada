/*
 * Contract for sync items that pull data within a given Session.
 */
using Soneta.Business;

namespace dorbenor.webcon.core.Sync;

public interface IPullSyncItem
{
    void Pull(Session session);
}
