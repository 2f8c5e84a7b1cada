/*
 * Binds the WebConConfiguration section of an appsettings.json next to the assembly onto plain
 * settings classes: a list of database entries, general connection settings and WebCon API
 * settings. Callers read all of it through Default.
 */
using Microsoft.Extensions.Configuration;
using Soneta.Business;
using Soneta.Core;

namespace dorbenor.webcon.core.Configuration
{
    /// <summary>
    /// Klasa pomocnicza do mapowania sekcji w appsettings.
    /// </summary>
    public class DatabaseConfigurationElement
    {
        public string Database { get; set; }
        public string Operator { get; set; }
        public string Password { get; set; }
        public string IPowerId { get; set; }
    }

    /// <summary>
    /// Klasa pomocnicza do mapowania sekcji w appsettings.
    /// </summary>
    public class GeneralConfigurationElement
    {
        public string EnovaExt { get; set; }
        public string EnovaLocation { get; set; }
        public string WebConServer { get; set; }
        public string WebConDatabaseName { get; set; }
        public string WebConUserName { get; set; }
        public string WebConPassword { get; set; }
        /// <summary>
        /// Stays false when the key is absent from the section.
        /// </summary>
        public bool UsuwajWczytaneZapisy { get; set; }
    }

    public class WebconApiConfiguraton
    {
        public string AdresServisu { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public bool TestowyPlik { get; set; }
    }


    /// <summary>
    /// Klasa pomocnicza do mapowania sekcji w appsettings.
    /// </summary>
    public class WebConConfiguration
    {
        /// <summary>
        /// Each get builds a new configuration and rereads the file, so nothing is cached. The file
        /// is optional and not watched for changes, and a missing file or section makes Get return
        /// null.
        /// </summary>
        public static WebConConfiguration Default
        {
            get
            {
                var builder = new Microsoft.Extensions.Configuration.ConfigurationBuilder();
                var configuration = builder
                    .AddJsonFile(Path.Combine(EnovaUtils.AssemblyDirectory, "appsettings.json"), true, false)
                    .Build();

                if (configuration == null) return null;

                return configuration.GetSection("WebConConfiguration").Get<WebConConfiguration>();
            }
        }

        /// <summary>
        /// Bound from a JSON array, so entries keep the order they have in the file.
        /// </summary>
        public DatabaseConfigurationElement[] Databases { get; set; }
        public GeneralConfigurationElement General { get; set; }
        public WebconApiConfiguraton WebconApi { get; set; }

    }



}
