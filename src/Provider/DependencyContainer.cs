/*
 * Holds the shared SimpleInjector container and the current API token for the whole process.
 */
using SimpleInjector;

namespace dorbenor.webcon.core.Provider
{
    public static class DependencyContainer
    {

        public static string Token { get; set; }
        public static Container Instance { get; } = new Container();
    }
}
