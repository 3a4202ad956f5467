/*
 * The Windows service body. OnStart stops itself through a one-second timer when more same-named
 * processes run than allowed or when the configuration has no accounts. Otherwise a one-shot start
 * timer launches the upload and download threads, which share one Worker. OnStop sets
 * Globals.QuitSignal and calls StopAll without joining the threads.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Timers;
using System.ServiceProcess;

// Service: - Started die Worker periodisch und irgendwann sonst auch mal

namespace MelreLix
{
  public class Service1 : ServiceBase
  {
    private System.ComponentModel.IContainer components;
    private System.Diagnostics.EventLog eventLog1;

    private System.Timers.Timer startTimer;
    private System.Timers.Timer stopTimer;
    public static volatile bool mbOnStop = false;
    private Thread uploadThread, downloadThread;
    /// <summary>
    /// Both threads share this instance, so OnStop reaches them with one StopAll call.
    /// </summary>
    private Worker moWorker = null;

    public Service1()
    {
      InitializeComponent();
    }

    /// <summary>
    /// The stop request is issued from a timer one second later, after OnStart has returned.
    /// </summary>
    private void StopTachoSyncService()
    {
      stopTimer = new System.Timers.Timer(1000);
      stopTimer.Elapsed += new ElapsedEventHandler(this.StopTimerElapsed);
      stopTimer.Start();
    }

    protected override void OnStart(string[] args)
    {
      bool bInstanceExist = true;
      int iCount = 0;
      int iStartUpNtfProcessCount = 1;
      // Program.StartService passes this argument, which raises the allowed count of same-named
      // processes to two.
      if (args.Length > 0 && args[0] == "Processcount=2") iStartUpNtfProcessCount = 2;
      // Up to three checks; the loop ends early only when the count is within the limit.
      while (iCount++ < 3)
      {
        try
        {
          if (Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length <= iStartUpNtfProcessCount)
          {
            bInstanceExist = false;
            break;
          }
        }
        catch (Exception e)
        {
          L.Log.Error("Exception Start ", e);
        }
      }
      if (bInstanceExist)
      {
        L.Log.Info("TachoSync already running.");
        StopTachoSyncService();
        return;
      }
      // Refreshes Interval and ContainerType; CompanyTokens loads the file again to count the
      // accounts.
      Globals.LoadData();
      if (Globals.CompanyTokens.Count == 0)
      {
        L.Log.Info("no account settings - Tachosync stopped");
        StopTachoSyncService();
        return;
      }

      L.Log.Info("TachoSync started");
      // Cleared here because OnStop leaves it set.
      Globals.QuitSignal.Reset();
      startTimer = new System.Timers.Timer(1000);
      startTimer.Elapsed += new ElapsedEventHandler(this.StartTimerElapsed);
      startTimer.Start();

      mbOnStop = false;
    }

    protected override void OnStop()
    {
      Globals.QuitSignal.Set();
      if (startTimer != null) startTimer.Stop();
      if (moWorker != null) moWorker.StopAll();      // Setzen des Killflags gleich am Anfang...
      L.Log.Info("TachoSync stopped");

      moWorker = null;
    }

    private void StopTimerElapsed(object sender, ElapsedEventArgs e)
    {
      stopTimer.Enabled = false;
      this.Stop();
    }

    /// <summary>
    /// Disabling the timer in its first handler makes it fire only once. A thread is created only
    /// if there is none yet or the previous one is unstarted or stopped, so a running upload or
    /// download is left alone; the one-second sleep staggers the two starts.
    /// </summary>
    private void StartTimerElapsed(object sender, ElapsedEventArgs e)
    {
      startTimer.Enabled = false;

      if (uploadThread == null || (uploadThread.ThreadState.HasFlag(System.Threading.ThreadState.Unstarted) || uploadThread.ThreadState.HasFlag(System.Threading.ThreadState.Stopped)))
      {
        if (moWorker == null) moWorker = new Worker();               // hier schon erzeugen, v.a. damit das KillFlag sofort gesetzt werden kann...
        Worker worker = moWorker;
        uploadThread = new Thread(() => worker.StartUpload(null, null));
        uploadThread.Start();
      }

      Thread.Sleep(1000);

      if (downloadThread == null || (downloadThread.ThreadState.HasFlag(System.Threading.ThreadState.Unstarted) || downloadThread.ThreadState.HasFlag(System.Threading.ThreadState.Stopped)))
      {
        if (moWorker == null) moWorker = new Worker();
        Worker worker = moWorker;
        downloadThread = new Thread(() => worker.StartDownload(null, null));
        downloadThread.Start();
      }
    }

    #region CommondMethode
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #endregion

    #region Generated Eventlog Code
    /// <summary>
    /// This ServiceName must equal the name the installer registers.
    /// </summary>
    private void InitializeComponent()
    {
      this.eventLog1 = new System.Diagnostics.EventLog();
      ((System.ComponentModel.ISupportInitialize)(this.eventLog1)).BeginInit();
      this.eventLog1.Log = "Application";
      this.eventLog1.Source = "TachoSync";
      this.ServiceName = "TachoSync";
      ((System.ComponentModel.ISupportInitialize)(this.eventLog1)).EndInit();

    }
    #endregion
  }
}
