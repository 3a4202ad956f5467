/*
 * Entry point of one executable that serves as both the Windows service and its configuration
 * tool. /config opens FormMain only when no other process of the same name is running, stopping
 * the service first if needed. /install and /uninstall register or remove the service through
 * ProjectInstaller, and any other argument, or none, hands a Service1 to the service controller.
 * StartService starts the service with an argument that lets Service1.OnStart accept two
 * same-named processes.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.Diagnostics;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;

namespace MelreLix
{
  static class Program
  {
    /// <summary>
    /// Der Haupteinstiegspunkt für die Anwendung.
    /// </summary>
    [STAThread]
    private static void Main(string[] args)
    {
      int iCount = 0;
      try
      {
        if (args.Length > 0 && args[0].Equals("/config"))
        {
          Application.EnableVisualStyles();
          Application.SetCompatibleTextRenderingDefault(false);
          bool bInstanceExist = false;
          Process[] processes = null;

          // At most three attempts. Fewer than two same-named processes means this one is alone,
          // so the form runs; otherwise the service is stopped and the count checked again, with a
          // three-second wait if another process remains.
          while (iCount++ < 3)
          {
            try
            {
              processes = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
              if (processes.Length < 2)
              {
                bInstanceExist = true;
                Application.Run(new FormMain());
                break;
              }
              // If the service cannot be stopped, for instance because it is not installed, no
              // further attempt is made.
              if (!StopService()) break;
              Thread.Sleep(10);
              processes = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
              if (processes.Length >= 2)
              {
                Thread.Sleep(3000);
              }
            }
            catch (Exception e)
            {
              L.Log.Error("Exception in Main", e);
              if (!StopService()) break;
            }
          }
          // bInstanceExist is true only if the form ran; the notice appears when it never ran and
          // the last count still found another process.
          if (!bInstanceExist && processes != null && processes.Length >= 2) MessageBox.Show(FormMain.GetTranslation("tachonsync_already_running"), "TachoSync");
          return;
        }

        if (args.Length > 0 && args[0].Equals("/install"))
        {
          // The optional second argument is a directory with its surrounding quotes trimmed;
          // Install appends the executable name to it.
          if (args.Length == 2)
            Install(true, args[1].Trim('"'));
          else
            Install(true);
          return;
        }
        if (args.Length > 0 && args[0].Equals("/uninstall"))
        {
          if (args.Length == 2)
            Install(false, args[1].Trim('"'));
          else
            Install(false);
          return;
        }
      }
      catch (Exception e)
      {
        L.Log.Error("Exception in Main ", e);
        return;
      }
      // With no recognised argument the program runs as the service.
      ServiceBase[] ServicesToRun;
      ServicesToRun = new ServiceBase[]
      {
        new Service1()
      };
      ServiceBase.Run(ServicesToRun);
    }


    /// <summary>
    /// Requests a stop unless the service is already stopped or stopping, then waits up to ten
    /// seconds. Returns false if any step throws, including a missing service or a timed-out wait.
    /// </summary>
    static bool StopService()
    {
      ServiceController sc = null;
      try
      {
        sc = new ServiceController(Globals.msServiceName);
        if (!sc.Status.Equals(ServiceControllerStatus.Stopped))
        {
          if (!sc.Status.Equals(ServiceControllerStatus.StopPending))
          {
            sc.Stop();
          }
        }
        sc.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(TimeSpan.TicksPerSecond * 10));
        sc.Refresh();
        return true;
      }
      catch (Exception e)
      {
        L.Log.Error("Exception StopService ", e);
        try { if (sc != null) sc.Refresh(); } catch { }
        return false;
      }
      finally
      {
        if (sc != null) sc.Dispose();
      }
    }

    /// <summary>
    /// Starts the service only from Stopped, passing Processcount=2, then waits up to fifteen
    /// seconds for Running; a service already running or starting is only waited for. Errors are
    /// logged with the refreshed status where it can be read, and false is returned.
    /// </summary>
    internal static bool StartService()
    {
      ServiceController sc = null;
      try
      {
        sc = new ServiceController(Globals.msServiceName);
        if (sc.Status.Equals(ServiceControllerStatus.Stopped))
        {
          // Command line arguement so the service knows that this is not a start from boot.
          sc.Start(new[] { @"Processcount=2" });   // calls OnStart
        }
        // Update the service state to Running
        sc.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(TimeSpan.TicksPerSecond * 15));
        sc.Refresh();
        return true;
      }
      catch (Exception e)
      {
        if (sc != null)
        {
          try
          {
            sc.Refresh();
            L.Log.Error("Exception2 StartService Status=" + sc.Status.ToString(), e);
          }
          catch (Exception e2)
          {
            L.Log.Error("Exception2 StartService ", e);
            L.Log.Error("Exception StartService ", e2);
          }
        }
        else
          L.Log.Error("Exception StartService ", e);
        return false;
      }
      finally
      {
        if (sc != null) sc.Dispose();
      }
    }

    /// <summary>
    /// Runs ProjectInstaller inside a TransactedInstaller with an /assemblypath= argument naming
    /// either this assembly's location or the given directory plus TachoSync.exe. A failed Install
    /// rolls back its steps, and exceptions reach the caller.
    /// </summary>
    static public void Install(bool bInstall, string path = null)
    {
      if (path == null)
      {
        path = "/assemblypath=" + System.Reflection.Assembly.GetExecutingAssembly().Location;
      }
      else
      {
        path = "/assemblypath=" + path + "\\TachoSync.exe";
      }

      TransactedInstaller ti = new TransactedInstaller();
      ti.Installers.Add(new ProjectInstaller());
      ti.Context = new InstallContext("", new string[] { path, "" });
      if (bInstall)
        ti.Install(new Hashtable());        // Eintrag anlegen unter "Services"
      else
        ti.Uninstall(null);                 // Eintrag löschen unter Services
    }
  }
}
