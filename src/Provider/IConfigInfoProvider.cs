using Soneta.Business;

namespace dorbenor.webcon.core.Provider;

/// <summary>
/// Interface definujący sposób dostarczania informacji o ustawieniach połączenia z bazą danych WebCon.
/// </summary>
public interface IConfigInfoProvider
{
    /// <summary>
    /// Values that take a Session depend on the database that session is open on.
    /// </summary>
    string GetIPowerId(Session session);
    string GetWebConConnectionString();
    string GetDatabaseName(Session session);
    string GetDatabaseNIP(Session session);
    string GetWebConApiUrl();
    string GetWebConApiUser();
    string GetWebConApiPassword();
    bool GetWebConApiTest();
}
