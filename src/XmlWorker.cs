/*
 * Reads and edits an XML settings file whose root element holds an interval, a container type and
 * a list of account blocks, each with a username, password, optional download and upload
 * directories and a last received id. The constructor loads the file into a document the instance
 * keeps, first creating a file with only a root and an empty interval element if none exists.
 * GetAllBlocks walks that kept document, dropping incomplete blocks and saving it back, while the
 * two getters reload the file on each read. SetCurrentBlock edits a document the caller passes in
 * and hands it back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using MelreLix;

public class XmlWorker
{
    public const string ROOT_NODE_NAME = "TachoWebConfigData";
    public const string VERSION_ATTRIBUTE_NAME = "version";
    private const string VERSION = "1";

    /// <summary>
    /// Names of the interval and container-type elements directly under the root.
    /// </summary>
    public const string BATCH_INTERVAL = "WatchInterval";
    public const string CONTAINER_TYPE = "ContainerType";

    /// <summary>
    /// Element name of each account block, followed by the names of its children.
    /// </summary>
    public const string CONFIG_BLOCK_NAME = "ConfigBlock";
    public const string USERNAME_NAME = "Username";
    public const string PASSWORD_NAME = "Password";
    public const string UPLOAD_DIRECTORY_NAME = "UploadDir";
    public const string DOWNLOAD_DIRECTORY_NAME = "DownloadDir";
    public const string LAST_RECEIVED_ID_NAME = "LastReceivedID";

    public string FilePath { get; private set; }

    private const string MESSAGE_EXCEPTION_USERNAME = "username can not be null or empty";
    private const string MESSAGE_EXCEPTION_PASSWORD = "password can not be null or empty";

    private const string MESSAGE_EXCEPTION_DIRECTORIES =
        "downloadDirectory and uploadDirectory are both null or empty. At least one of those parameters has to be set.";

    public int BatchInterval
    {
        get
        {
            int value;
            XmlDocument document = new XmlDocument();
            lock (Globals.configLock)
            {
                // The file is reloaded on every read, into a document of its own, so a value saved
                // by another writer is seen; only the load itself is held under the shared config
                // lock.
                document.Load(FilePath);
            }

            var text = document.SelectSingleNode(ROOT_NODE_NAME)?.SelectSingleNode(BATCH_INTERVAL)?.InnerText;
            if (!Int32.TryParse(text, out value))
                value = Globals.DefaultIntervalMinutes;
            // A missing, non-numeric or zero interval all fall back to the default, so callers
            // never get 0; a negative value is passed through as it stands.
            return value == 0 ? Globals.DefaultIntervalMinutes : value;
        }
    }

    public ContainerType SelectedContainerType
    {
        get
        {
            int value;
            XmlDocument document = new XmlDocument();
            lock (Globals.configLock)
            {
                document.Load(FilePath);
            }

            var text = document.SelectSingleNode(ROOT_NODE_NAME)?.SelectSingleNode(CONTAINER_TYPE)?.InnerText;

            // A missing or non-numeric value becomes 0; any number, even one with no named
            // ContainerType member, is cast as it stands.
            if (!Int32.TryParse(text, out value))
                value = 0;


            return (ContainerType) value;
        }
    }

    XmlDocument document;
    XmlNode root;

    /// <summary>
    /// Creates a root with the version attribute only when none was found at document level, so an
    /// existing root and its content are kept.
    /// </summary>
    void CheckRootNode()
    {
        if (root != null) return;
        root = document.CreateElement(ROOT_NODE_NAME);
        // Append returns the attribute it added, so the version becomes that attribute's value.
        root.Attributes.Append(document.CreateAttribute(VERSION_ATTRIBUTE_NAME)).InnerText = Globals.Version;
        document.AppendChild(root);
    }

    public XmlWorker(string filePath)
    {
        FilePath = filePath;
        document = new XmlDocument();
        // For a new file CreateFile sets root, so the early return skips the load.
        if (!File.Exists(FilePath))
        {
            CreateFile();
            return;
        }

        // The document loaded here stays the one GetAllBlocks edits and saves; the property
        // getters load the file into documents of their own.
        document.Load(FilePath);
        root = document.SelectSingleNode(ROOT_NODE_NAME);
        CheckRootNode();
    }

    void CreateFile()
    {
        root = document.CreateElement(ROOT_NODE_NAME);
        // The interval element starts empty, which BatchInterval reads as the default.
        root.AppendChild(document.CreateElement(BATCH_INTERVAL));

        root.Attributes.Append(document.CreateAttribute(VERSION_ATTRIBUTE_NAME)).InnerText = Globals.Version;

        document.AppendChild(root);
        document.Save(FilePath);
    }


    public List<string[]> GetAllBlocks()
    {
        List<string[]> parameters = new List<string[]>();
        var configBlocks = root.SelectNodes(XmlWorker.CONFIG_BLOCK_NAME);
        if (configBlocks == null)
        {
            L.Log.Info("ConfigBlock not found");
            return parameters;
        }

        // A copy of the list is walked, since removing a block from the document would end the
        // enumeration of the live list.
        foreach (XmlNode element in configBlocks.Cast<XmlNode>().ToList())
        {
            var username = element.SelectSingleNode(XmlWorker.USERNAME_NAME)?.InnerText ?? "";
            var password = element.SelectSingleNode(XmlWorker.PASSWORD_NAME)?.InnerText ?? "";
            var downloadDirectory = element.SelectSingleNode(XmlWorker.DOWNLOAD_DIRECTORY_NAME)?.InnerText;
            var uploadDirectory = element.SelectSingleNode(XmlWorker.UPLOAD_DIRECTORY_NAME)?.InnerText;

            // A block lacking a username or password, or lacking both directories, is dropped from
            // the document: username "a", password "p" and no directory removes it, while one with
            // only an upload directory stays, with null in the download slot.
            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password) ||
                (string.IsNullOrEmpty(downloadDirectory) && string.IsNullOrEmpty(uploadDirectory)))
            {
                root.RemoveChild(element);
            }
            else
                parameters.Add(new[] {username, password, downloadDirectory, uploadDirectory});
        }

        // The kept document is saved every time, even when no block was removed.
        document.Save(FilePath);

        return parameters;
    }

    public XmlDocument SetCurrentBlock(XmlDocument document, string username, string password, string downloadDirectory,
        string uploadDirectory, int iLastReceivedID)
    {
        // Empty strings are rejected like null, with the element name as the parameter name.
        if (string.IsNullOrEmpty(username)) throw new ArgumentNullException(XmlWorker.USERNAME_NAME);
        if (string.IsNullOrEmpty(password)) throw new ArgumentNullException(XmlWorker.PASSWORD_NAME);
        if (string.IsNullOrEmpty(downloadDirectory) && string.IsNullOrEmpty(uploadDirectory))
            throw new ArgumentNullException(XmlWorker.MESSAGE_EXCEPTION_DIRECTORIES);

        var rootNode = document.SelectSingleNode(ROOT_NODE_NAME);
        var nodes = rootNode.SelectNodes(CONFIG_BLOCK_NAME);


        bool updated = false;
        // Dashes are removed before storing, so "ab-cd" is saved as "abcd".
        password = password.Replace("-", ""); //strip dashes from string

        for (int i = 0; i < nodes.Count; i++)
        {
            XmlNode element = nodes[i];
            XmlNode usernameNode = element.SelectSingleNode(USERNAME_NAME);
            // String.Compare here is case- and culture-sensitive, so "User" and "user" count as
            // different blocks.
            if (usernameNode != null && String.Compare(usernameNode.InnerText, username) == 0)
            {
                // The first matching block is updated and every later block with that username is
                // removed, leaving one per name.
                if (updated)
                {
                    rootNode.RemoveChild(element);
                    continue;
                }

                var passwordNode = document.CreateElement(PASSWORD_NAME);
                passwordNode.InnerText = password;
                element.ReplaceChild(passwordNode, element.SelectSingleNode(PASSWORD_NAME));
                // An empty directory argument leaves any existing element of that name untouched
                // rather than clearing it.
                if (!string.IsNullOrEmpty(downloadDirectory))
                {
                    AppendElement(ref document, ref element, XmlWorker.DOWNLOAD_DIRECTORY_NAME, downloadDirectory);
                }

                if (!string.IsNullOrEmpty(uploadDirectory))
                {
                    AppendElement(ref document, ref element, XmlWorker.UPLOAD_DIRECTORY_NAME, uploadDirectory);
                }

                AppendElement(ref document, ref element, XmlWorker.LAST_RECEIVED_ID_NAME, iLastReceivedID.ToString());
                updated = true;
            }
        }

        // With no match a new block is appended after the existing ones.
        if (!updated)
            CreateCurrentNode(ref document, ref rootNode, username, password, downloadDirectory, uploadDirectory,
                iLastReceivedID);

        // The returned document is not saved here.
        return document;
    }

    /// <summary>
    /// Replaces the first child with the given name by a fresh element holding the value, or
    /// appends one when there is none.
    /// </summary>
    void AppendElement(ref XmlDocument document, ref XmlNode node, string name, string value)
    {
        var temp = document.CreateElement(name);
        temp.InnerText = value;
        var oldNode = node.SelectSingleNode(name);
        if (oldNode == null)
            node.AppendChild(temp);
        else
            node.ReplaceChild(temp, oldNode);
    }

    void CreateCurrentNode(ref XmlDocument document, ref XmlNode rootNode, string username, string password,
        string downloadDirectory, string uploadDirectory, int iLastReceivedID)
    {
        var node = document.CreateElement(CONFIG_BLOCK_NAME);
        // Children follow in order username, password, optional download and upload directories,
        // and last received id; an empty directory is left out entirely.
        rootNode.AppendChild(node);

        XmlElement temp;
        temp = document.CreateElement(USERNAME_NAME);
        temp.InnerText = username;
        node.AppendChild(temp);

        temp = document.CreateElement(PASSWORD_NAME);
        temp.InnerText = password;
        node.AppendChild(temp);

        if (!string.IsNullOrEmpty(downloadDirectory))
        {
            temp = document.CreateElement(DOWNLOAD_DIRECTORY_NAME);
            temp.InnerText = downloadDirectory;
            node.AppendChild(temp);
        }

        if (!string.IsNullOrEmpty(uploadDirectory))
        {
            temp = document.CreateElement(UPLOAD_DIRECTORY_NAME);
            temp.InnerText = uploadDirectory;
            node.AppendChild(temp);
        }

        temp = document.CreateElement(LAST_RECEIVED_ID_NAME);
        temp.InnerText = iLastReceivedID.ToString();
        node.AppendChild(temp);
    }
}
