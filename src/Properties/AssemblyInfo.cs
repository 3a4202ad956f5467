using System.Runtime.CompilerServices;

// log4net reads its settings from the log4net section of the app config (TachoSync.exe.config).
[assembly: log4net.Config.XmlConfigurator(Watch = true)]
[assembly: InternalsVisibleTo("TachoSync.Tests")]
