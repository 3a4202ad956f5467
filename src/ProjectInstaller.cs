/*
 * Describes the Windows service registration used by Program.Install and by install tools that
 * honour RunInstaller(true): the service runs as LocalSystem, starts automatically, and is named
 * Globals.msServiceName, which must match Service1's ServiceName.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace MelreLix
{
  [RunInstaller(true)]
  public class ProjectInstaller : Installer
  {
    private IContainer components;

    public ProjectInstaller()
    {
      InitializeComponent();

      this.serviceInstaller1.DisplayName = "TachoSync";
      this.serviceInstaller1.ServiceName = Globals.msServiceName;
    }
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    // Installer-Kram => der erzeugt den Eintrag unter Services.msc => Automatisch starten
    private ServiceProcessInstaller serviceProcessInstaller1;
    private void InitializeComponent()
    {
      this.serviceProcessInstaller1 = new System.ServiceProcess.ServiceProcessInstaller();
      this.serviceInstaller1 = new System.ServiceProcess.ServiceInstaller();
      // 
      // serviceProcessInstaller1
      // 
      this.serviceProcessInstaller1.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
      this.serviceProcessInstaller1.Password = null;
      this.serviceProcessInstaller1.Username = null;
      // 
      // serviceInstaller1
      // 
      this.serviceInstaller1.Description = "TachoSync background service for Data synchronisation with TachoWeb.";
      this.serviceInstaller1.DisplayName = "TachoSync";
      this.serviceInstaller1.ServiceName = "TachoSync";
      this.serviceInstaller1.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
      // 
      // ProjectInstaller
      // 
      this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.serviceProcessInstaller1,
            this.serviceInstaller1});

    }

    public ServiceInstaller serviceInstaller1;
  }
}
