/*
 * Declares an empty public class in the sync namespace; it has no fields, methods or base type
 * other than object.
 */
using Microsoft.Data.SqlClient;
using NLog;
using Soneta.Business;
using Date = Soneta.Types.Date;
using Soneta.Business.App;
using Soneta.Kadry;
using dorbenor.webcon.core;
using dorbenor.webcon.core.Configuration;
using dorbenor.webcon.core.Model;
using dorbenor.webcon.core.Provider;
using SimpleInjector;

namespace dorbenor.webcon.core.Sync
{
    public class WebConFilesSync
    {
    }
}
