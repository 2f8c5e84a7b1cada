/*
 * Supplies configuration values to the WebCon services: an IPowerId matched by the session's
 * database name, a SQL connection string for the WebCon database, the company tax number, and the
 * API address and credentials. The database name and NIP come from the session. All other values
 * are read from WebConConfiguration.Default on each call.
 */
using Microsoft.Data.SqlClient;
using dorbenor.webcon.core.Configuration;
using Soneta.Business;
using Soneta.Core;
using System.Data;

namespace dorbenor.webcon.core.Provider
{
    public class EnovaConfigInfoProvider : IConfigInfoProvider
    {
        // Pobiera IPowerId na podstawie nazwy bazy danych z listy konfiguracyjnej
        public string GetIPowerId(Session session)
        {
            // Matches the exact database name and takes the first matching entry. With no match
            // the method returns null, so callers must handle null.
            var dbConfig = WebConConfiguration.Default.Databases
                .FirstOrDefault(f => f.Database == session.Login.Database.Name);

            return dbConfig?.IPowerId;
        }

        // Tworzy ciąg połączeniowy do bazy danych WebCon SQL
        public string GetWebConConnectionString()
        {
            // Null settings become empty strings, so the builder never receives null. Pooling is
            // off, and the server certificate is accepted without validation.
            var builder = new SqlConnectionStringBuilder
            {
                DataSource = WebConConfiguration.Default.General.WebConServer ?? string.Empty,
                InitialCatalog = WebConConfiguration.Default.General.WebConDatabaseName ?? string.Empty,
                IntegratedSecurity = false,
                UserID = WebConConfiguration.Default.General.WebConUserName ?? string.Empty,
                Password = WebConConfiguration.Default.General.WebConPassword ?? string.Empty,
                Pooling = false,
                TrustServerCertificate = true
            };

            return builder.ConnectionString;
        }

        // Pobiera nazwę bazy danych z sesji
        public string GetDatabaseName(Session session)
        {
            return session.Login.Database.Name;
        }

        // Pobiera NIP firmy z konfiguracji Soneta i oczyszcza z myślników/spacji
        public string GetDatabaseNIP(Session session)
        {
            CoreModule core = CoreModule.GetInstance(session);
            // Strips spaces and dashes, so "123-456-78-90" becomes "1234567890".
            return core.Config.Firma.Pieczątka.NIP.Replace(" ", "").Replace("-", "");
        }

        #region WebCon API

        public string GetWebConApiUrl()
        {
            return WebConConfiguration.Default.WebconApi.AdresServisu;
        }

        public string GetWebConApiUser()
        {
            return WebConConfiguration.Default.WebconApi.Username;
        }

        public string GetWebConApiPassword()
        {
            return WebConConfiguration.Default.WebconApi.Password;
        }

        public bool GetWebConApiTest()
        {
            return WebConConfiguration.Default.WebconApi.TestowyPlik;
        }

        #endregion WebCon API
    }
}
