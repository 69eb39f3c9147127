using System.ServiceProcess;

namespace Eldalix.EverestGuardian
{
    internal static class Program
    {
        /// <summary>
        ///     The main entry point for the application.
        /// </summary>
        private static void Main()
        {
            // Blocks until the service stops; runs only when started by the service control
            // manager.
            ServiceBase.Run(new ServiceBase[] {new EverestGuardianService()});
        }
    }
}
