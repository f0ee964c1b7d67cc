using System.ServiceProcess;

namespace Integrador_Maker
{
    static class Program
    {
        /// <summary>
        /// Ponto de entrada principal para o aplicativo.
        /// </summary>
        static void Main()
        {
            ServiceBase[] ServicesToRun = new ServiceBase[]
            {
                new Integrador()
            };
            // Blocks until the Service Control Manager stops the service, so nothing placed after
            // this line runs while the service is up.
            ServiceBase.Run(ServicesToRun);
        }
    }
}
