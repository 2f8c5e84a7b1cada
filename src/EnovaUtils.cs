/*
 * Computes the folder the executing assembly was loaded from by turning its CodeBase URI into an
 * unescaped local file path.
 */
using System;
using System.IO;
using System.Reflection;
using NLog;

namespace dorbenor.webcon.core
{
    public static class EnovaUtils
    {
        public static string AssemblyDirectory
        {
            get
            {
                UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
                string path = Uri.UnescapeDataString(uri.Path);
                return Path.GetDirectoryName(path);
            }
        }
    }
}
