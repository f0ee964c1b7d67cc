using System.ServiceProcess;
using System.Configuration.Install;
using System.ComponentModel;

namespace Integrador_Maker
{
    [RunInstaller(true)]
    public class PI_Integrador : Installer
    {
        private ServiceProcessInstaller SPI_Integrador;
        private ServiceInstaller SI_Integrador;
        private IContainer components = null;

        public PI_Integrador()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SPI_Integrador = new ServiceProcessInstaller();
            this.SI_Integrador = new ServiceInstaller();

            this.SPI_Integrador.Account = ServiceAccount.LocalSystem;
            this.SPI_Integrador.Password = null;
            this.SPI_Integrador.Username = null;

            this.SI_Integrador.Description = "Serviço que processa as solicitações do sistema VTMANAGER módulo INTEGRADOR.";
            this.SI_Integrador.DisplayName = "VTManager.Integrador";
            this.SI_Integrador.ServiceName = "VTManager.Integrador";
            this.SI_Integrador.StartType = ServiceStartMode.Automatic;

            this.Installers.AddRange(new Installer[] { this.SPI_Integrador, this.SI_Integrador });
        }
    }
}
