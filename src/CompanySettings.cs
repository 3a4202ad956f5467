/*
 * Holds one account's transfer settings: the password, with dashes removed when it was typed as
 * dash-joined groups, and the trimmed upload, backup, download and error folders. It also holds
 * the last received container ID. Which of the upload and download folders are non-empty decides
 * the work mode.
 */
using System;
using System.Text.RegularExpressions;

namespace MelreLix
{
    internal class CompanySettings
    {
        public string Password;

        public string UploadPath;

        public string BackupPath;

        public string DownloadPath;

        public string ErrorPath;

        public WorkModus Modus;

        public string LastReceivedID = "0";

        /// <summary>
        /// Matches four groups of four digits or capital letters joined by dashes. Dashes are
        /// stripped only when the first match spans the whole password, e.g. "AB12-CD34-EF56-GH78"
        /// becomes "AB12CD34EF56GH78".
        /// </summary>
        private static Regex moRegex = new Regex("[0-9A-Z]{4}(-[0-9A-Z]{4}){3}");

        [Flags]
        public enum WorkModus
        {
            None = 0,
            Upload = 1,
            Download = 2
        }

        public CompanySettings(string password, string uploadPath, string backupPath, string downloadPath, string errorPath, string lastReceivedID)
        {

            //if type card remove '-' because token was typed
            if (moRegex.Match(password).Value == password)
            {
                password = password.Replace("-", "");
            }

            // Each non-empty folder adds its flag, so setting both folders gives Upload | Download
            // (3).
            Modus = WorkModus.None;

            Password = password.Trim();

            UploadPath = uploadPath.Trim();
            if (UploadPath != "")
            {
                Modus |= WorkModus.Upload;
            }

            BackupPath = backupPath.Trim();
            if (BackupPath == "")
            {
                BackupPath = System.IO.Path.Combine(UploadPath, "Sent");
            }

            DownloadPath = downloadPath.Trim();
            if (DownloadPath != "")
            {
                Modus |= WorkModus.Download;
            }

            ErrorPath = errorPath.Trim();
            if (ErrorPath == "")
            {
                ErrorPath = System.IO.Path.Combine(UploadPath, "Error");
            }

            LastReceivedID = lastReceivedID.Trim();
        }
    }
}
