/*
 * Runs two timer-driven cycles that move container files between local folders and a file exchange
 * API, account by account. An upload pass walks the upload folder and its subfolders and strips an
 * optional DAKO header from each file with a known extension. It sends the file, then moves it to
 * the backup or error folder depending on the result. A download pass pages through containers
 * from the last saved ID, writes them to the download folder and saves the new ID. Static flags
 * set under runningLock stop passes of one kind from overlapping, credentialsLock serialises use
 * of the shared credentials, and a rate-limit result shortens the next timer interval to one
 * minute.
 */
using Dako.Api.FileExchange.Client.Api;
using Dako.Api.FileExchange.Client.Client;
using Dako.Api.FileExchange.Client.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Timers;

namespace MelreLix
{
    /// <summary>
    /// Zyklischer Worker für das Hoch- und Herunterladen von Dateien
    /// </summary>
    internal class Worker
    {
        /// <summary>
        /// True while either kind of pass is in progress; it is read without taking runningLock.
        /// </summary>
        public static bool IsTachoSyncWorking => isDownloadRunning || isUploadRunning;

        /// <summary>
        /// Both timers start disabled. StartUpload and StartDownload stop their timer on entry and
        /// start it again at the end, so a pass is not re-entered by its own timer.
        /// </summary>
        System.Timers.Timer uploadTimer;
        System.Timers.Timer downloadTimer;
        /// <summary>
        /// One API client is shared by both cycles; its configuration is set once in the
        /// constructor.
        /// </summary>
        private ContainersApi Client { get; set; }

        
        MyUtils moUtils = new MyUtils();
        /// <summary>
        /// These flags are the only guard against overlapping passes. They are checked and set
        /// under runningLock, so only one thread can start a pass.
        /// </summary>
        private static volatile bool isUploadRunning = false;
        private static volatile bool isDownloadRunning = false;
        private static readonly object runningLock = new object();
        /// <summary>
        /// Held from setting the process-wide credentials until the requests made with them are
        /// done, so upload, download and the access check never send another account's.
        /// </summary>
        private static readonly object credentialsLock = new object();
        /// <summary>
        /// Extensions in lower case; file names are lowered before the lookup, so "A.DDD" matches
        /// as well as "a.ddd".
        /// </summary>
        private static HashSet<string> knownContainerExtensions = new HashSet<string>
        {
            ".dlc", ".ddd", ".c1b", ".v1b", ".tgd", ".alc", ".clc", ".crd", ".esm"
        };

        /// <summary>
        /// The timers get the configured interval but do not run until StartUpload or StartDownload
        /// is called. The client takes its base path from app config, a user agent built from
        /// assembly name and version, and the proxy chosen by GetProxyConfig.
        /// </summary>
        public Worker()
        {
            uploadTimer = new System.Timers.Timer { Enabled = false };
            uploadTimer.Elapsed += new ElapsedEventHandler(StartUpload);
            uploadTimer.Interval = Globals.Interval.TotalMilliseconds;

            downloadTimer = new System.Timers.Timer { Enabled = false };
            downloadTimer.Elapsed += new ElapsedEventHandler(StartDownload);
            downloadTimer.Interval = Globals.Interval.TotalMilliseconds;

            Client = new ContainersApi();
            Client.Configuration.BasePath = AppSettings.GetAppConfValue("ApiBasePath");
            Client.Configuration.UserAgent = Globals.AssemblyName + "/" + Globals.Version;
            Client.Configuration.ApiClient.RestClient.Proxy = GetProxyConfig();
            Client.Configuration.AddDefaultHeader("X-ClientId", "YOUR_CLIENT_ID");
        }

        /// <summary>
        /// Returns a WebProxy only when the proxy entries mark a proxy as required and user,
        /// password, address and port are all non-blank, with user and password taken from those
        /// entries. In every other case, or when reading throws, it returns null and the client
        /// connects without a proxy. Example: address "host" and port "8080" give "host:8080", with
        /// local addresses bypassed and an empty bypass list.
        /// </summary>
        private IWebProxy GetProxyConfig()
        {
            try
            {
                var proxySettings = Globals.GetProxyXMLEntries();
                if (!proxySettings.ProxyRequired)
                    return null;
                string user = System.Configuration.ConfigurationManager.AppSettings["ProxyUser"];
                string password = System.Configuration.ConfigurationManager.AppSettings["ProxyPassword"];
                if (proxySettings?.ProxyRequired == true)
                {
                    user = proxySettings?.ProxyUser;
                    password = proxySettings?.ProxyPassword;
                }
                if (!string.IsNullOrWhiteSpace(user) && !string.IsNullOrWhiteSpace(password))
                {
                    if (!string.IsNullOrWhiteSpace(proxySettings?.ProxyAddress))
                    {
                        if (!string.IsNullOrWhiteSpace(proxySettings?.ProxyPort))
                        {
                            // Only user, address and port are logged, not the password.
                            L.Log.Info("proxysettings: user=" + user + ", proxyaddress=" + proxySettings.ProxyAddress + ", proxyport=" + proxySettings.ProxyPort);
                            return new WebProxy(proxySettings.ProxyAddress + ":" + proxySettings.ProxyPort, true, new string[] { }, new NetworkCredential(user, password));
                        }
                    }

                }
            }
            catch (Exception e)
            {
                L.Log.Error("Exception in AddProxyConfig ", e);
            }
            return null;
        }

        /// <summary>
        /// Stops both timers. A pass that is already running still finishes, and its Start method
        /// starts the timer again unless QuitSignal is set.
        /// </summary>
        public void StopAll()
        {
            uploadTimer.Stop();
            downloadTimer.Stop();
        }

        /// <summary>
        /// Serves both as the timer handler and as a direct entry point. After a LIMIT result the
        /// next run is in 60 * 1000 = 60000 ms; after any other result it uses the normal interval.
        /// A call made while an upload is already running gets SUCCESS, so it keeps the normal
        /// interval.
        /// </summary>
        internal void StartUpload(Object sender = null, ElapsedEventArgs e = null)
        {
            uploadTimer.Stop();

            if (UploadContainers() == Errors.LIMIT)
                uploadTimer.Interval = 60 * 1000;
            else
                uploadTimer.Interval = Globals.Interval.TotalMilliseconds;

            // Once QuitSignal is set, the timer stays stopped and the cycle ends.
            if (!Globals.QuitSignal.IsSet)
                uploadTimer.Start();
        }

        /// <summary>
        /// Same scheduling as StartUpload, driven by the result of DownloadContainer.
        /// </summary>
        internal void StartDownload(Object sender = null, ElapsedEventArgs e = null)
        {
            downloadTimer.Stop();

            if (DownloadContainer() == Errors.LIMIT)
                downloadTimer.Interval = 60 * 1000;
            else
                downloadTimer.Interval = Globals.Interval.TotalMilliseconds;


            if (!Globals.QuitSignal.IsSet)
                downloadTimer.Start();
        }

        /// <summary>
        /// Removes a leading header when the first five bytes, trimmed, read "DAKO". A four-byte
        /// length field follows at offset 5, and the data starts right after the header it counts.
        /// Example: a length of 100 gives an offset of 5 + 4 + 100 = 109, so bytes 109 onward are
        /// returned.
        /// </summary>
        private byte[] JumpDakoHeader(byte[] buffer)
        {
            // is there a dako header
            if (!moUtils.ByteArrayToString(buffer, 0, 5).Trim().Equals("DAKO")) return buffer;

            int nOffset = 5;

            uint nHeaderLength;
            moUtils.ConvertByteArray2UInt(buffer, nOffset, true, out nHeaderLength);
            // The length is first read with the flag true. If the byte after the length field is
            // below 2 or the length exceeds 50000, it is read with the flag false. If that reading
            // also exceeds 50000, the first reading is used.
            if (buffer[nOffset + 4] < 2 || nHeaderLength > 50000)
            {
                moUtils.ConvertByteArray2UInt(buffer, nOffset, false, out nHeaderLength);
                if (nHeaderLength > 50000)
                {
                    moUtils.ConvertByteArray2UInt(buffer, nOffset, true, out nHeaderLength);
                }
            }
            nOffset += 4 + (int)nHeaderLength;

            // If the computed offset is not inside the buffer, including a negative one from a
            // wrapped int cast, the buffer is returned unchanged.
            if (nOffset < buffer.Length && nOffset > 0)
            {
                byte[] file_content_buffer = new byte[buffer.Length - nOffset];
                Array.Copy(buffer, nOffset, file_content_buffer, 0, buffer.Length - nOffset);
                return file_content_buffer;
            }
            return buffer;
        }

        //Upload file-container
        private Errors UploadContainerData(
            string companyToken,
            string sPassword,
            byte[] oContainer)
        {
            // Sends one container for the account selected by its token and maps the outcome to an
            // Errors value. The lock spans both the credential assignment and the request.
            lock (credentialsLock)
            try
            {
                // These credentials are process-wide and are overwritten for each account, so
                // upload, download and the access check set them only under credentialsLock.
                Configuration.Default.Username = companyToken;
                Configuration.Default.Password = sPassword;

                var companyselector = new CompanySelector() { Token = companyToken };

                //build new container
                //note: no Filename needed since tx-types are not relevant here
                var container = new TransferContainer() { BinaryData = oContainer };

                var containerrequest = new PutContainerRequest(companyselector,
                    new List<TransferContainer>() { container });

                var responsePackage = Client.PutContainersWithHttpInfo(containerrequest);

                // 200 gives SUCCESS, 401 INVALID_CREDENTIALS, 403 ACCESS_DENIED, and any other
                // status UNKNOWN.
                switch (responsePackage.StatusCode)
                {
                    case 200:   //HTTP OK
                        return Errors.SUCCESS;
                    case 401:   //Unauthorized
                        return Errors.INVALID_CREDENTIALS;
                    case 403:   //Forbidden
                        return Errors.ACCESS_DENIED;
                    default:
                        return Errors.UNKNOWN;
                }
            }
            catch (ApiException e)
            { 
                // A 429 becomes LIMIT, which leaves the file in place and makes the upload timer
                // retry after one minute. Other failures are logged and fall through to UNKNOWN,
                // which sends the file to the error folder.
                if (e.ErrorCode == 429)
                {
                    L.Log.Notice("RequestLimit reached by UploadContainerData (account = " + companyToken + ")");
                    return Errors.LIMIT;
                }
                L.Log.Error("ApiException in UploadContainerData (account = " + companyToken + "): ", e); 
            }
            catch (Exception e)
            {
                L.Log.Error("Exception in UploadContainerData (account = " + companyToken + ")", e);
            }

            return Errors.UNKNOWN;
        }

        /// <summary>
        /// Moves a file by copying it and then deleting it, creating the target folder first if
        /// needed. The target name comes from GetUniqueFilenameInPath, and the source is deleted
        /// only when the copied file exists, so a copy that throws leaves the original for the next
        /// pass.
        /// </summary>
        private void MoveFileInPath(string path, string filename)
        {
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);

            string destinationPath = moUtils.GetUniqueFilenameInPath(path, filename);
            File.Copy(filename, destinationPath);

            if (File.Exists(destinationPath))
                File.Delete(filename);
        }

        //do for all companies
        public void UploadContainersOnce()
        {
            // Runs one pass outside the timer; the result is discarded and no interval changes.
            UploadContainers();
        }

        /// <summary>
        /// Visits each account in Globals.CompanyTokens in turn. Exceptions are caught per file and
        /// per account, so one failure does not stop the remaining files or accounts. Returns LIMIT
        /// if any upload hit the rate limit and SUCCESS otherwise, including when a pass was
        /// already running.
        /// </summary>
        public Errors UploadContainers()
        {
            L.Log.Info("Start file upload");

            lock (runningLock)
            {
                if (isUploadRunning)
                {
                    L.Log.Info("File upload is still running");
                    return Errors.SUCCESS;
                }

                isUploadRunning = true;
            }
            // Only ever changes to LIMIT, and stays LIMIT even if later uploads in the same pass
            // succeed.
            Errors errors = Errors.SUCCESS;
            try
            {
                foreach (string account in Globals.CompanyTokens)
                {
                    try
                    {
                        L.Log.Info("Checking account " + account);

                        CompanySettings cs = Globals.GetFKSettings(account);
                        if (cs == null)
                            continue;

                        if (!cs.Modus.HasFlag(CompanySettings.WorkModus.Upload))
                        {
                            L.Log.Info("Account " + account + ": no upload configured");
                            continue;
                        }
                        // Paths are compared after trimming and dropping trailing separators, so
                        // "C:\in\" and "C:\in" count as the same folder. Uploading from there
                        // would send downloaded files back.
                        if (cs.UploadPath.Trim().TrimEnd(Path.DirectorySeparatorChar).Equals(cs.DownloadPath.Trim().TrimEnd(Path.DirectorySeparatorChar)))
                        {
                            L.Log.Info("Same directory for upload and download used. Refusing upload: '" + cs.UploadPath + "'");
                            continue;
                        }
                        var folders = new List<string> { cs.UploadPath };
                        // Nested subfolders at every depth are included, except those whose path
                        // starts with the error or backup path (case ignored). This keeps already
                        // moved files from being uploaded again, e.g. the default folders
                        // C:\in\Sent and C:\in\Error under C:\in.
                        foreach (string subfolder in Directory.GetDirectories(cs.UploadPath, "*", SearchOption.AllDirectories))
                        {
                            if (subfolder.StartsWith(cs.ErrorPath,StringComparison.CurrentCultureIgnoreCase) || subfolder.StartsWith(cs.BackupPath, StringComparison.CurrentCultureIgnoreCase))
                            {
                                continue;
                            }
                            folders.Add(subfolder);
                        }
                        foreach(var folder in folders)
                        {
                            L.Log.Info("Reading upload directory " + folder + ".");
                            // Takes only the files directly inside this folder, because each
                            // subfolder is already in the list.
                            IEnumerable<string> files = Directory.GetFiles(folder).Where(f=>knownContainerExtensions.Contains(Path.GetExtension(f.ToLower())));

                            foreach (string filename in files)
                            {
                                try
                                {
                                    byte[] oContainer = JumpDakoHeader(File.ReadAllBytes(filename));

                                    // After LIMIT, invalid credentials or access denied, the file
                                    // stays where it is and is retried on the next pass. Only
                                    // success and unknown failures move it.
                                    switch (UploadContainerData(account, cs.Password, oContainer))
                                    {
                                        case Errors.SUCCESS:
                                            MoveFileInPath(cs.BackupPath, filename);
                                            L.Log.Info("File '" + filename + "' has been successfully uploaded.");
                                            break;
                                        case Errors.LIMIT:
                                            errors = Errors.LIMIT;
                                            break;
                                        case Errors.INVALID_CREDENTIALS:
                                            L.Log.Error("invalid credentials for company '" + account + "'.");
                                            break;
                                        case Errors.ACCESS_DENIED:
                                            L.Log.Error("missing privileges for company '" + account + "'.");
                                            break;
                                        default:
                                            MoveFileInPath(cs.ErrorPath, filename);
                                            L.Log.Info("File '" + filename + "' could not be uploaded.");
                                            break;
                                    }

                                }
                                catch (Exception e)
                                {
                                    L.Log.Error("Exception in UploadContainers: (" + account + ", " + filename + ")", e);
                                }
                                // QuitSignal ends only the current folder's file loop; later
                                // folders and accounts are still visited.
                                if (Globals.QuitSignal.IsSet)
                                    break;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        L.Log.Error("Exception in UploadContainers(" + account + "): ", e);
                    }
                }
            }
            catch (Exception e)
            {
                L.Log.Error("Exception by UploadContainers: ", e);
            }

            // Every exception is caught above, so this line is reached and a failed pass does not
            // leave the flag set.
            isUploadRunning = false;
            L.Log.Info("File upload done");

            return errors;
        }

        public void DownloadContainerOnce()
        {
            // Runs one pass outside the timer and discards the result.
            DownloadContainer();
        }

        /// <summary>
        /// Checks credentials by calling the health endpoint with them. No exception gives SUCCESS,
        /// 429 gives LIMIT, 401 gives ACCESS_DENIED and any other failure gives UNKNOWN. While a
        /// download pass runs, it returns STILL_RUNNING instead of waiting for credentialsLock.
        /// </summary>
        public Errors CheckAccountAccess(string account, string password)
        {
            L.Log.Info("Start password check " + account);

            if (isDownloadRunning)
            {
                L.Log.Info("File download is still running");
                return Errors.STILL_RUNNING;
            }

            lock (credentialsLock)
            try
            {

                Configuration.Default.Username = account;
                Configuration.Default.Password = password;

                HealthApi api = new HealthApi();

                // Only an exception signals failure; the response is not inspected.
                api.Health();

                return Errors.SUCCESS;
            }
            catch (ApiException e)
            {
                L.Log.Info("CheckAccountAccess: ", e);
                if (e.ErrorCode == 429)
                {
                    return Errors.LIMIT;
                }
                else if (e.ErrorCode == 401)
                {
                    return Errors.ACCESS_DENIED;
                }
            }
            catch (Exception e)
            {
                L.Log.Info("CheckAccountAccess: ", e);
            }

            return Errors.UNKNOWN;
        }


        /// <summary>
        /// For each account with a download folder, requests pages of up to 10 containers starting
        /// at the stored ID. It writes each container to the download folder and, after a fully
        /// written page, advances the ID to that page's LastContainerID. Paging continues while the
        /// service reports more containers and QuitSignal is unset, after which the ID is saved. A
        /// 429 saves the ID and returns LIMIT immediately, skipping the remaining accounts.
        /// </summary>
        public Errors DownloadContainer()
        {
            L.Log.Info("Start file download");

            lock (runningLock)
            {
                if (isDownloadRunning)
                {
                    L.Log.Info("File download is still running");
                    return Errors.SUCCESS;
                }

                isDownloadRunning = true;
            }
            Errors errors = Errors.SUCCESS;
            try
            {
                foreach (string account in Globals.CompanyTokens)
                {
                    try
                    {
                        CompanySettings cs = Globals.GetFKSettings(account);
                        if (cs == null)
                            continue;

                        L.Log.Info("Checking account " + account);

                        if (!cs.Modus.HasFlag(CompanySettings.WorkModus.Download))
                        {
                            L.Log.Info("Account " + account + ": no download configured");
                            continue;
                        }

                        if (!Directory.Exists(cs.DownloadPath))
                            Directory.CreateDirectory(cs.DownloadPath);

                        // Held across this account's whole paging loop, so uploads and access
                        // checks wait until this account is finished.
                        lock (credentialsLock)
                        {
                            Configuration.Default.Username = account;
                            Configuration.Default.Password = cs.Password;

                            int nLastReceivedID;
                            try
                            {
                                // An empty, non-numeric or out-of-range stored ID restarts from 0,
                                // e.g. "abc" gives 0 and is logged.
                                nLastReceivedID = int.Parse(cs.LastReceivedID);
                            }
                            catch (Exception e)
                            {
                                nLastReceivedID = 0;
                                L.Log.Error("Exception bei LastReceivedID (" + cs.LastReceivedID + " -- " + account + ")", e);
                            }

                            L.Log.Info("Last downloaded ID at account " + account + String.Format(" = {0}", nLastReceivedID));

                            ContainerSet containerList = null;
                            do
                            {
                                try
                                {
                                    ApiResponse<ContainerSet> responsePackage;

                                    //request package from service
                                    responsePackage =
                                            Client.FetchContainersWithHttpInfo(
                                                new FetchContainerRequest()
                                                {
                                                    //select company by token
                                                    CompanySelector = new CompanySelector() { Token = account },
                                                    ContainerFilter = new ContainerFilter
                                                    {
                                                        CounterBegin = nLastReceivedID,
                                                        ContainerType = ContainerFilter.ContainerTypeEnum._3 //TGD + G1_C1_V1 + DDD
                                                    },
                                                    Limit = 10,

                                                    FileFormat = TranslateContainerType(Globals.ContainerType)
                                                }
                                            );

                                    // On 401, 403 or an empty body the loop is left, and the ID of
                                    // the last page fully written is saved below.
                                    if (responsePackage.StatusCode == 401)
                                    {
                                        L.Log.Error("invalid credentials for company '" + account + "'.");
                                        break;
                                    }
                                    else if (responsePackage.StatusCode == 403)
                                    {
                                        L.Log.Error("missing privileges for company '" + account + "'.");
                                        break;
                                    }
                                    else if (responsePackage.StatusCode != 200 || responsePackage.Data == null)
                                    {
                                        L.Log.Error("unknown error for company '" + account + $"' (status-code: {responsePackage.StatusCode}).");
                                        break;
                                    }

                                    //get last package
                                    containerList = responsePackage.Data;

                                    // Only the last component of the container's file name is
                                    // kept, so the file always lands directly in DownloadPath.
                                    foreach (TransferContainer container in containerList.Containers)
                                    {
                                        try
                                        {
                                            string destinationFileName = moUtils.GetUniqueFilenameInPath(cs.DownloadPath, Path.GetFileName(container.Filename));
                                            File.WriteAllBytes(destinationFileName, container.BinaryData);
                                            L.Log.Info("File '" + destinationFileName + "' was successfully downloaded");
                                        }
                                        catch (IOException e)
                                        {
                                            L.Log.Error("IOException in file download account=" + account + " filename='" + container.Filename + "'", e);
                                            // The page is not counted, so it is fetched again on
                                            // the next pass.
                                            throw;
                                        }
                                    }

                                    // Reached only after every container of the page has been
                                    // written. If LastContainerID is absent, .Value throws and the
                                    // general handler ends this account. Example: starting from ID
                                    // 40, a page ending at 50 makes the next request start at 50.
                                    nLastReceivedID = containerList.LastContainerID.Value;
                                    cs.LastReceivedID = nLastReceivedID.ToString();
                                }
                                catch (ApiException e)
                                {
                                    if (e.ErrorCode == 429)
                                    {
                                        L.Log.Notice("RequestLimit reached by DownloadContainer (account = " + account + ")");
                                        // This return skips the reset at the end of the method, so
                                        // the flag is cleared here. The last complete page's ID is
                                        // saved so the next pass resumes from it.
                                        isDownloadRunning = false;
                                        cs.LastReceivedID = nLastReceivedID.ToString();
                                        Globals.SaveLastReceivedID(account, nLastReceivedID);
                                        return Errors.LIMIT;
                                    }
                                    else
                                    {
                                        L.Log.Error("ApiException in DownloadContainer (account = " + account + "): ", e);
                                        // A break leaves the do-while without evaluating its
                                        // condition, so a containerList still null after a failed
                                        // first request is not read.
                                        break;
                                    }
                                }
                                catch (Exception e)
                                {
                                    // The pass ends for this account rather than asking for the
                                    // same page again at once; the next pass retries it.
                                    L.Log.Error("Exception in DownloadContainer (account = " + account + ")", e);
                                    break;
                                }

                            } while (containerList.MoreContainersAvailable.Value && !Globals.QuitSignal.IsSet);

                            // Runs whenever the loop ends other than by a 429, so stopping on an
                            // error, a failed status or QuitSignal still keeps the progress made.
                            Globals.SaveLastReceivedID(account, nLastReceivedID);
                            L.Log.Info("current last downloaded ID for " +
                                String.Format("account {0} = {1}", account, nLastReceivedID));
                        }
                    }
                    catch (Exception e)
                    {
                        L.Log.Error("Exception file download " + account, e);
                    }
                }
            }
            catch (Exception e)
            {
                L.Log.Error("Exception file download ", e);
            }

            L.Log.Info("file download done");

            isDownloadRunning = false;
            return errors;
        }

        /// <summary>
        /// Maps the configured container type to the API's file format code; C1B_V1B and any other
        /// value fall to _3.
        /// </summary>
        private FetchContainerRequest.FileFormatEnum TranslateContainerType(ContainerType containerType)
        {
            switch (containerType)
            {
                case ContainerType.DDD: return FetchContainerRequest.FileFormatEnum._2;
                case ContainerType.DLC: return FetchContainerRequest.FileFormatEnum._1;
                case ContainerType.TGD: return FetchContainerRequest.FileFormatEnum._5;
                default: return FetchContainerRequest.FileFormatEnum._3; //G1/C1B/V1B
            }
        }
    }
}
