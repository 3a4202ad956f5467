/*
 * Reads and writes the service's XML configuration file, whose root element is TachoWebConfigData,
 * and holds process-wide settings derived from it. LoadData parses the watch interval, the
 * container type and one CompanySettings per ConfigBlock, keyed by Username. It keeps only the
 * interval and the container type in static fields. The account dictionary is re-read from disk on
 * every access of companySettings, CompanyTokens or GetFKSettings. Each save method loads the
 * whole file, replaces or appends child elements and saves it again under configLock, and Language
 * is cached after its first read and written through on set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Xml;

namespace MelreLix
{
  static class Globals
  {
    /// <summary>
    /// Starts unsignalled; Service1.OnStart resets it and Service1.OnStop sets it.
    /// </summary>
    public static ManualResetEventSlim QuitSignal { get; set; } = new ManualResetEventSlim();

    public const ContainerType menuDefaultContainerTyp = ContainerType.DDD;
    public const int DefaultIntervalMinutes = 10;
    private const string msSendDirStr = "SendDir", msErrorDirStr = "ErrorDir";

    /// <summary>
    /// Child elements of TachoWebConfigData that SetProxyXMLEntries and CopyProxyElements write and
    /// GetProxyXMLEntries reads; ProxyRequired holds "1" for true and "0" for false.
    /// </summary>
    private const string msProxyUser = "ProxyUser", msProxyPassword = "ProxyPassword", msProxyAddress = "ProxyAddress", msProxyPort = "ProxyPort",  msProxyRequired = "ProxyRequired";
    const string LanguageKey = "Language";

    /// <summary>
    /// Serializes each load and save of the config file within this process; it does not coordinate
    /// with other processes that open the same file.
    /// </summary>
    internal static object configLock = new object();

    /// <summary>
    /// Read once from the entry assembly when the class is first used.
    /// </summary>
    public static string Version = System.Reflection.Assembly.GetEntryAssembly().GetName().Version.ToString();
    public static string AssemblyName = System.Reflection.Assembly.GetEntryAssembly().GetName().Name;


    /// <summary>
    /// Refreshed each time LoadData runs.
    /// </summary>
    private static TimeSpan interval = TimeSpan.FromMinutes(DefaultIntervalMinutes);
    /// <summary>
    /// Holds DefaultIntervalMinutes until LoadData has run once.
    /// </summary>
    public static TimeSpan Interval { get { return interval; } }

    /// <summary>
    /// Each read calls LoadData, which re-parses the file and refreshes Interval and ContainerType
    /// as a side effect, so two reads can see different contents if the file changes in between.
    /// </summary>
    static Dictionary<string, CompanySettings> companySettings { get { return LoadData(); } }

    /// <summary>
    /// An empty list means that no ConfigBlock had a Username or that the file could not be read.
    /// </summary>
    public static List<string> CompanyTokens => new List<string>(companySettings.Keys);

    private static ContainerType menuContainerTyp = menuDefaultContainerTyp;
    public const string msServiceName = "TachoSync";
    /// <summary>
    /// Value from the most recent LoadData; a missing or unparsable ContainerType element resets it
    /// to menuDefaultContainerTyp.
    /// </summary>
    public static ContainerType ContainerType { get { return menuContainerTyp; } }

    static string language = null;
    /// <summary>
    /// The setter saves to the file before updating the cache, so a failing save propagates and
    /// leaves the cached value unchanged.
    /// </summary>
    internal static string Language
    {
      get
      {
        if (language == null) language = GetLanguage();
        return language;
      }
      set
      {
        SaveLanguage(value);
        language = value;
      }
    }


    /// <summary>
    /// Returns an empty XmlDocument instead of throwing when the file is missing or malformed; the
    /// error is only logged.
    /// </summary>
    public static XmlDocument GetConfigXmlDocument()
    {
      XmlDocument document = new XmlDocument();
      try
      {
        lock (configLock)
          document.Load(GetConfigFilepath());
      }
      catch (Exception e)
      {
        L.Log.Error("Exception Load config file", e);
      }
      return document;
    }

    /// <summary>
    /// Builds a new dictionary on every call. Because entries are added with Add, a second
    /// ConfigBlock with the same Username throws; the catch then returns only the accounts added
    /// before it, while Interval and ContainerType keep the values already parsed. Blocks without
    /// Username are skipped, missing children become empty strings, and a missing LastReceivedID
    /// becomes "0".
    /// </summary>
    public static Dictionary<string, CompanySettings> LoadData()
    {
      Dictionary<string, CompanySettings> oAccounts = new Dictionary<string, CompanySettings>();
      try
      {
        XmlDocument document = new XmlDocument();
        lock (configLock)
          document.Load(GetConfigFilepath());

        XmlNode configData = document.SelectSingleNode("TachoWebConfigData");
        if (configData != null)
        {
          // A WatchInterval of 0, a missing or a non-numeric one falls back to
          // DefaultIntervalMinutes. Negative values pass through unchanged.
          if (int.TryParse(configData.SelectSingleNode("WatchInterval")?.InnerText, out int watchInterval))
            interval = TimeSpan.FromMinutes(watchInterval == 0 ? DefaultIntervalMinutes : watchInterval);
          else
            interval = TimeSpan.FromMinutes(DefaultIntervalMinutes);

          // Enum.TryParse also accepts numeric text that names no member, and on failure it writes
          // the enum's zero value into the field, which is why the default is assigned explicitly.
          if (Enum.TryParse(configData.SelectSingleNode("ContainerType")?.InnerText, out menuContainerTyp) == false) menuContainerTyp = menuDefaultContainerTyp;
          foreach (XmlNode configblock in configData.SelectNodes("ConfigBlock"))
          {
            if (configblock == null) continue;
            if (configblock.SelectSingleNode("Username")?.InnerText == null) continue;

            oAccounts.Add(configblock.SelectSingleNode("Username").InnerText, new CompanySettings(
              configblock.SelectSingleNode("Password")?.InnerText ?? "",
              configblock.SelectSingleNode("UploadDir")?.InnerText ?? "",
              configblock.SelectSingleNode(msSendDirStr)?.InnerText ?? "",
              configblock.SelectSingleNode("DownloadDir")?.InnerText ?? "",
              configblock.SelectSingleNode(msErrorDirStr)?.InnerText ?? "",
              configblock.SelectSingleNode("LastReceivedID")?.InnerText ?? "0"));
          }
        }
      }
      catch (Exception e)
      {
        L.Log.Error("Exception LoadData", e);
      }

      return oAccounts;
    }

    /// <summary>
    /// Parses ConfigBlocks the same way as LoadData, but into a SortedDictionary and without
    /// catching, so a duplicate Username throws to the caller; CompareAccountConfigs relies on the
    /// sorted key order.
    /// </summary>
    private static SortedDictionary<string, CompanySettings> GetFirmIDSettings(XmlDocument document)
    {
      XmlNode configData = document.SelectSingleNode("TachoWebConfigData");
      if (configData == null) return new SortedDictionary<string, CompanySettings>();
      SortedDictionary<string, CompanySettings> oAccounts = new SortedDictionary<string, CompanySettings>();
      foreach (XmlNode configblock in configData.SelectNodes("ConfigBlock"))
      {
        if (configblock == null) continue;
        if (configblock.SelectSingleNode("Username")?.InnerText == null) continue;

        oAccounts.Add(configblock.SelectSingleNode("Username").InnerText, new CompanySettings(
          configblock.SelectSingleNode("Password") ?.InnerText ?? "",
          configblock.SelectSingleNode("UploadDir")?.InnerText ?? "",
          configblock.SelectSingleNode(msSendDirStr)?.InnerText ?? "",
          configblock.SelectSingleNode("DownloadDir")?.InnerText ?? "",
          configblock.SelectSingleNode(msErrorDirStr)?.InnerText ?? "",
          configblock.SelectSingleNode("LastReceivedID")?.InnerText ?? "0"));
        
      }
      return oAccounts;
    }

    /// <summary>
    /// Returns true when neither document has the root, or when both have equal WatchInterval,
    /// equal ContainerType and the same Usernames with equal paths and password. LastReceivedID is
    /// not compared. Any exception, such as a duplicate Username, yields false.
    /// </summary>
    public static bool CompareAccountConfigs(XmlDocument oXmlDocument1, XmlDocument oXmlDocument2)
    {
      bool bRetVal = false;
      SortedDictionary<string, CompanySettings> oAccounts1 = new SortedDictionary<string, CompanySettings>();
      SortedDictionary<string, CompanySettings> oAccounts2 = new SortedDictionary<string, CompanySettings>();
      try
      {
        XmlNode node1ConfigData = oXmlDocument1.SelectSingleNode("TachoWebConfigData");
        XmlNode node2ConfigData = oXmlDocument2.SelectSingleNode("TachoWebConfigData");
        if (node1ConfigData == null && node2ConfigData == null)
        {
          bRetVal = true;
          return bRetVal;
        }
        if (node1ConfigData == null || node2ConfigData == null) return bRetVal;

        // A missing or non-numeric interval maps to -1, so two files that both lack it compare
        // equal.
        if (!int.TryParse(node1ConfigData.SelectSingleNode("WatchInterval")?.InnerText, out int watchInterval1))
          watchInterval1 = -1;
        if (!int.TryParse(node2ConfigData.SelectSingleNode("WatchInterval")?.InnerText, out int watchInterval2))
          watchInterval2 = -1;
        if (watchInterval1 != watchInterval2) return bRetVal;
        // (ContainerType)(-1) plays the same role for a container type that cannot be parsed.
        if (!Enum.TryParse(node1ConfigData.SelectSingleNode("ContainerType")?.InnerText, out ContainerType containerType1))
          containerType1 = (ContainerType)(-1);
        if (!Enum.TryParse(node2ConfigData.SelectSingleNode("ContainerType")?.InnerText, out ContainerType containerType2))
          containerType2 = (ContainerType)(-1);
        if (containerType1 != containerType2) return bRetVal;

        oAccounts1 = GetFirmIDSettings(oXmlDocument1);
        oAccounts2 = GetFirmIDSettings(oXmlDocument2);
        if (oAccounts1.Count != oAccounts2.Count) return bRetVal;

        // Both key lists are sorted by the same comparer and have equal length, so an
        // index-by-index comparison finds any differing Username; e.g. {A,B} and {A,C} differ at
        // index 1.
        List<string> keys1 = oAccounts1.Keys.ToList();
        List<string> keys2 = oAccounts2.Keys.ToList();
        bool bDiff = false;
        for (int i=0; i<keys2.Count;i++)
        {
          if (keys2[i] != keys1[i])
          {
            bDiff = true;
            break;
          }
          // Here keys1[i] equals keys2[i], so both lookups address the same account.
          CompanySettings eli1 = oAccounts1[keys2[i]];
          CompanySettings eli2 = oAccounts2[keys1[i]];
          if (eli1.BackupPath != eli2.BackupPath ||
            eli1.DownloadPath != eli2.DownloadPath ||
            eli1.ErrorPath != eli2.ErrorPath ||
            eli1.UploadPath != eli2.UploadPath ||
            eli1.Password != eli2.Password)
          {
            bDiff = true;
            break;
          }
        }
        if (bDiff) return bRetVal;
        bRetVal = true;
      }
      catch (Exception e)
      {
        L.Log.Error("Exception LoadData", e);
      }

      return bRetVal;
    }


    /// <summary>
    /// Reads the ConfigFile app setting. A value without a backslash, such as a bare file name, is
    /// joined to the directory of the assembly that contains Globals; a value with a backslash is
    /// used unchanged. If anything throws, the error is logged and whatever configFile holds at
    /// that point is returned.
    /// </summary>
    public static string GetConfigFilepath()
    {
      string configFile = "";
      try
      {
        configFile = AppSettings.GetAppConfValue("ConfigFile");

        // Wenn im Pfad kein "\" enthalten ist, soll es das Verzeichnis des MyApp.exe
        // sein, falls die .exe nach %Programmdata% kopiert wurde und die Datei im Installationsverzeichnis
        // bleiben soll:
        if (!configFile.Contains('\\'))
        {
          string exeFilePath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetAssembly(typeof(Globals)).Location ?? "");
          if (!string.IsNullOrEmpty(exeFilePath)) configFile = System.IO.Path.Combine(exeFilePath, configFile);
        }
      }
      catch (Exception e)
      {
        L.Log.Error("", e);
      }
      return configFile;
    }

    /// <summary>
    /// Writes the value into the first ConfigBlock whose Username equals companyToken, replacing an
    /// existing LastReceivedID or appending one. If no block matches, the file is still saved with
    /// unchanged content. Load and save share one lock hold, so another save in this process cannot
    /// slip in between. Errors are logged, not rethrown.
    /// </summary>
    public static void SaveLastReceivedID(string companyToken, int lastReceivedID)
    {
      try
      {
        XmlDocument document = new XmlDocument();
        lock (configLock)
        {
          document.Load(GetConfigFilepath());

          XmlNode configData = document.SelectSingleNode("TachoWebConfigData");
          if (configData != null)
          {
            foreach (XmlNode configblock in configData.SelectNodes("ConfigBlock"))
            {
              // A block without Username yields null here, so it never matches a non-null token.
              if (configblock?.SelectSingleNode("Username")?.InnerText != companyToken) continue;

              XmlNode xmlNode = document.CreateElement("LastReceivedID");
              xmlNode.InnerText = lastReceivedID.ToString(); 
              if (configblock.SelectSingleNode("LastReceivedID") == null)
              {
                configblock.AppendChild(xmlNode);
                break;
              }
              configblock.ReplaceChild(xmlNode, configblock.SelectSingleNode("LastReceivedID"));
              break;
            }
          }
          document.Save(GetConfigFilepath());
        }
      }
      catch (Exception e)
      {
        L.Log.Error("Exception WriteData", e);
      }
    }


    /// <summary>
    /// A null language is stored as "EN"; failures are logged and rethrown.
    /// </summary>
    private static void SaveLanguage(string language)
    {
      try
      {
        XmlDocument document = new XmlDocument();
        lock (configLock)
        {
          document.Load(GetConfigFilepath());
          XmlNode configData = document.SelectSingleNode("TachoWebConfigData") ?? document.CreateElement("TachoWebConfigData");
          if (configData == null) return;
          UpdateXMLElement(ref configData, ref document, LanguageKey, language??"EN");
          document.Save(GetConfigFilepath());
        }
      }
      catch (Exception e)
      {
        L.Log.Error("Exception SetProxyXMLEntries", e);
        throw e;
      }
    }

    /// <summary>
    /// Returns "EN" when the root or the Language element is absent. A load error is logged and
    /// rethrown, so the Language getter leaves its cache null and tries again on the next read.
    /// </summary>
    private static string GetLanguage()
    {
      try
      {
        lock (configLock)
        {
          XmlDocument document = new XmlDocument();
          document.Load(GetConfigFilepath());

          XmlNode configData = document.SelectSingleNode("TachoWebConfigData");
          if (configData == null) return "EN";
          string value = GetXMLElementValue(configData, LanguageKey);
          return value??"EN";
        }
      }
      catch (Exception e)
      {
        L.Log.Error("Exception GetProxyXMLEntries", e);
        throw e;
      }
    }

    /// <summary>
    /// Replaces the first child named nodeName with a new element that holds value, or appends one
    /// if there is none; the ref parameters are never reassigned.
    /// </summary>
    private static void UpdateXMLElement(ref XmlNode root, ref XmlDocument document, string nodeName, string value)
    {
      XmlNode xmlNode1 = document.CreateElement(nodeName);
      xmlNode1.InnerText = value;
      if (root.SelectSingleNode(nodeName) == null)
      {
        root.AppendChild(xmlNode1);
        return;
      }
      root.ReplaceChild(xmlNode1, root.SelectSingleNode(nodeName));
    }

    /// <summary>
    /// Null means the child element is absent, and callers turn it into their own default.
    /// </summary>
    private static string GetXMLElementValue(XmlNode node, string childNodeName)
    {
      return node.SelectSingleNode(childNodeName)?.InnerText;
    }


    /// <summary>
    /// Writes all five proxy elements in one load-save cycle under configLock; exceptions are
    /// logged and rethrown.
    /// </summary>
    public static void SetProxyXMLEntries(ProxySettings proxySettings)
    {
      try
      {
        XmlDocument document = new XmlDocument();
        lock (configLock)
        {
          document.Load(GetConfigFilepath());
          XmlNode configData = document.SelectSingleNode("TachoWebConfigData") ?? document.CreateElement("TachoWebConfigData");
          if (configData == null) return;
          UpdateXMLElement(ref configData, ref document, msProxyRequired, proxySettings.ProxyRequired ? "1" : "0");
          UpdateXMLElement(ref configData, ref document, msProxyUser, proxySettings.ProxyUser);
          UpdateXMLElement(ref configData, ref document, msProxyPassword, proxySettings.ProxyPassword);
          UpdateXMLElement(ref configData, ref document, msProxyAddress, proxySettings.ProxyAddress);
          UpdateXMLElement(ref configData, ref document, msProxyPort, proxySettings.ProxyPort);
          document.Save(GetConfigFilepath());
        }
      }
      catch (Exception e)
      {
        L.Log.Error("Exception SetProxyXMLEntries", e);
        throw e;
      }
    }

    /// <summary>
    /// Copies the proxy elements from the file on disk into the given in-memory document and
    /// returns that same instance without saving it; a missing root is created and appended.
    /// GetProxyXMLEntries takes and releases configLock before this method takes it.
    /// </summary>
    public static XmlDocument CopyProxyElements(System.Xml.XmlDocument document)
    {
      try
      {
        var proxySettings = GetProxyXMLEntries();
        lock (configLock)
        {
          XmlNode configData = document.SelectSingleNode("TachoWebConfigData") ?? document.AppendChild(document.CreateElement("TachoWebConfigData"));
          if (configData == null) return document;
          UpdateXMLElement(ref configData, ref document, msProxyRequired, proxySettings.ProxyRequired ? "1" : "0");
          UpdateXMLElement(ref configData, ref document, msProxyUser, proxySettings.ProxyUser);
          UpdateXMLElement(ref configData, ref document, msProxyPassword, proxySettings.ProxyPassword);
          UpdateXMLElement(ref configData, ref document, msProxyAddress, proxySettings.ProxyAddress);
          UpdateXMLElement(ref configData, ref document, msProxyPort, proxySettings.ProxyPort);
        }
        return document;
      }
      catch (Exception e)
      {
        L.Log.Error("Exception CopyProxyElements", e);
        throw e;
      }
    }

    /// <summary>
    /// Missing elements become empty strings, ProxyRequired is true only for the exact text "1",
    /// and the scheme is always Basic; without a root element a parameterless ProxySettings is
    /// returned.
    /// </summary>
    public static ProxySettings GetProxyXMLEntries()
    {
      try
      {
        lock (configLock)
        {
          XmlDocument document = new XmlDocument();
          document.Load(GetConfigFilepath());

          XmlNode configData = document.SelectSingleNode("TachoWebConfigData");
          if (configData == null) return new ProxySettings();
          return new ProxySettings(
            GetXMLElementValue(configData, msProxyUser) ?? string.Empty,
            GetXMLElementValue(configData, msProxyPassword) ?? string.Empty,
            GetXMLElementValue(configData, msProxyAddress) ?? string.Empty,
            GetXMLElementValue(configData, msProxyPort) ?? string.Empty,
            (GetXMLElementValue(configData, msProxyRequired) ?? string.Empty) == "1",
            AuthenticationSchemes.Basic);
        }
      }
      catch (Exception e)
      {
        L.Log.Error("Exception GetProxyXMLEntries", e);
        throw e;
      }
    }

    /// <summary>
    /// Returns null for an unknown token; CompanyTokens and companySettings each re-read the file,
    /// so one lookup parses it twice.
    /// </summary>
    public static CompanySettings GetFKSettings(string sFirmenkennung)
    {
      if (!CompanyTokens.Contains(sFirmenkennung)) return null;
      return companySettings[sFirmenkennung];
    }

  }
}
