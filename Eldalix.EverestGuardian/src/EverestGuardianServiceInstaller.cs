/*
 * Registers the guardian with the Windows service manager when the installer tool runs.
 * RunInstaller marks the class to be found. InitializeComponent sets up an automatic-start service
 * named EverestGuardian that runs as LocalSystem. The constructor hooks AfterInstall so the
 * service starts right after it is installed.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace Eldalix.EverestGuardian
{
    [RunInstaller(true)]
    public class EverestGuardianServiceInstaller : Installer
    {
        private IContainer components;

        public EverestGuardianServiceInstaller()
        {
            InitializeComponent();
            serviceInstaller.AfterInstall += serviceInstaller_AfterInstall;
        }

        private void serviceInstaller_AfterInstall(object sender, InstallEventArgs e)
        {
            // This name must equal the ServiceName set in InitializeComponent, or the controller
            // cannot find the installed service.
            var sc = new ServiceController("EverestGuardian");
            sc.Start();
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private ServiceInstaller serviceInstaller;
        private ServiceProcessInstaller serviceProcessInstaller;

        private void InitializeComponent()
        {
            serviceInstaller = new ServiceInstaller();
            serviceProcessInstaller = new ServiceProcessInstaller();
            // 
            // serviceInstaller
            // 
            serviceInstaller.DisplayName = "Eldalix Everest Guardian";
            serviceInstaller.ServiceName = "EverestGuardian";
            serviceInstaller.StartType = ServiceStartMode.Automatic;
            // 
            // serviceProcessInstaller
            // 
            serviceProcessInstaller.Account = ServiceAccount.LocalSystem;
            serviceProcessInstaller.Password = null;
            serviceProcessInstaller.Username = null;
            // 
            // EverestGuardianServiceInstaller
            // 
            Installers.AddRange(new Installer[] {
																	serviceInstaller,
																	serviceProcessInstaller});

        }
    }
}
