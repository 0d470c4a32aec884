/*
 * Turns a saved generator settings file into an entry of the recent-files list. LoadFileInfo fills
 * the entry with file facts and fixed labels, then reads the XML up to the first Settings element
 * and passes that subtree to LoadNode. LoadNode collects the connection string, provider, category
 * and database name, and it picks a host and port out of the connection string. An unknown
 * provider or an empty connection string makes LoadFileInfo return null, so the file gets no
 * entry. File-kind entries get an empty title and the generator picture.
 */
using System;
using System.Data.Common;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Devart.SytaTor;
using Devart.Shell.Common;
using Devart.Shell.Common.Utils;
using Devart.Shell;
using RecentFilesUi;

namespace App.ProjectPanel
{
    internal class DataGeneratorFileInfoProvider : RecentFilesList
    {
        public DataGeneratorFileInfoProvider(IIocContainer iocContainer, ListTheme listTheme)
            : base(iocContainer, listTheme)
        {
        }

        protected override RecentFileItem LoadFileInfo(string filePath)
        {
            // Defaults are set before parsing, so a file with broken XML still yields an entry
            // that carries just these values.
            RecentFileItem item = new RecentFileItem();
            item.SetFilePath(filePath);
            item.SetFileName(Path.GetFileName(filePath));
            item.SetDirectory(Path.GetDirectoryName(filePath));
            item.SetLastModifiedText(File.GetLastWriteTime(filePath).ToString());
            item.SetSourceSchema(" ");
            item.SetSourceName("            sytaTor");
            item.SetTargetDescription("Schema:");
            item.SetSourceKind(StorageKind.File);
            item.SetTargetKind(StorageKind.Database);
            item.SetSourceDescription(" ");
            item.SetSourceSchema("Data Generator");

            XmlReader sectionReader = null;
            XmlTextReader reader = null;
            try
            {
                reader = new XmlTextReader(new StreamReader(filePath));
                // With no resolver, external resources named in the file are not fetched.
                reader.XmlResolver = null;
                // Whitespace nodes are skipped so the Name checks below meet only markup.
                reader.WhitespaceHandling = WhitespaceHandling.None;
                reader.MoveToContent();
                while (reader.Read())
                {
                    if (reader.Name == "Settings")
                    {
                        // The subtree reader stops at the end of this Settings element, so
                        // LoadNode cannot read past it; only the first Settings element is used.
                        sectionReader = reader.ReadSubtree();
                        try
                        {
                            LoadNode(sectionReader, item);
                        }
                        catch (InvalidOperationException)
                        {
                            // The provider or connection string is missing, so the file is left
                            // out of the list entirely.
                            return null;
                        }
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                // XML syntax errors and invalid reader states are swallowed and the partly filled
                // entry is still returned. Any other exception, such as an I/O failure when
                // opening the file, goes to the caller.
                if (!(e is XmlException || e is InvalidOperationException))
                {
                    throw;
                }
            }
            finally
            {
                if (sectionReader != null)
                    sectionReader.Close();
                if (reader != null)
                    reader.Close();
            }

            return item;
        }

        /// <summary>
        /// Reads child elements by name in any order, and a repeated element overwrites the value
        /// read earlier. It throws InvalidOperationException when no provider resolved or the
        /// connection string is empty, which LoadFileInfo treats as "no entry".
        /// </summary>
        void LoadNode(XmlReader reader, RecentFileItem item)
        {
            var connectionString = string.Empty;
            IDatabaseProvider provider = null;
            while (reader.Read())
            {
                if (reader.Name == "ConnectionString")
                {
                    connectionString = reader.ReadString();
                }
                else
                    if (reader.Name == "Provider")
                    {
                        provider = ReadProvider(reader);
                    }
                    else
                        if (reader.Name == "CategoryId")
                        {
                            // An id that is not a valid identifier leaves the default category.
                            Guid categoryId;
                            if (Guid.TryParse(reader.ReadString(), out categoryId))
                                item.SetTargetCategoryId(categoryId);
                        }
                        else
                            if (reader.Name == "DatabaseName")
                            {
                                item.SetTargetSchema(ReadDBName(reader));
                            }
            }

            if (provider == null || String.IsNullOrEmpty(connectionString))
                throw new InvalidOperationException();

            // The provider supplies a builder for its own connection string format, so the key
            // lookups below follow that provider's parsing rules; key names are matched without
            // regard to case.
            var csb = (DbConnectionStringBuilder)provider.CreateObject("ConnectionString");
            try
            {
                // A malformed string throws ArgumentException here. The exception is traced, and
                // the entry keeps no target name.
                csb.ConnectionString = connectionString;
                object host, port;

                // Keys are tried in order: "Data Source", then "Server", then "Host"; without any
                // of them the entry is listed with no server name.
                if (!csb.TryGetValue("Data Source", out host) && 
                    !csb.TryGetValue("Server", out host) &&
                    !csb.TryGetValue("Host", out host))
                {
                    return;
                }

                // For example, "Server=db01;Port=1521" gives the target name db01:1521, and
                // without a Port key the name is just db01.
                string hostName = host.ToString();
                if (csb.TryGetValue("Port", out port))
                {
                    hostName += String.Format(":{0}", port);
                }

                item.SetTargetName(hostName);
            }
            catch (ArgumentException ex)
            {
                Tracer.WriteException(ex);
            }
            catch (NotSupportedException ex)
            {
                Tracer.WriteException(ex);
            }
        }

        /// <summary>
        /// File-kind entries show no title and use the generator bitmap from Resource. Other kinds
        /// keep the base title and image.
        /// </summary>
        protected override string GetTitle(StorageKind kind)
        {
            switch (kind)
            {
                case StorageKind.File:
                    return String.Empty;

                default:
                    return base.GetTitle(kind);
            }
        }

        protected override Image GetImage(StorageKind kind)
        {
            switch (kind)
            {
                case StorageKind.File:
                    return Resource.data_generator;

                default:
                    return base.GetImage(kind);
            }
        }

        /// <summary>
        /// Looks the provider up by the name stored in the element. An unknown name raises
        /// MessageException, which becomes null, so LoadNode rejects the file.
        /// </summary>
        static IDatabaseProvider ReadProvider(XmlReader reader)
        {
            try
            {
                return ServiceManager.GetService<IDatabaseProviderService>()[reader.ReadString()];
            }
            catch (MessageException) { }

            return null;
        }

        /// <summary>
        /// The inner XML is wrapped in one root so that several sibling Name elements parse as a
        /// single document. The first non-empty Name is the result, and a second one returns the
        /// localized multiple-schemas text instead; with no Name the result is null. For example, a
        /// single HR yields HR, while HR followed by SALES yields the message.
        /// </summary>
        static string ReadDBName(XmlReader reader)
        {
            string resultName = null;
            using (XmlReader schemasReader = XmlReader.Create(new StringReader(string.Format("<xml>{0}</xml>", reader.ReadInnerXml()))))
            {
                schemasReader.MoveToContent();

                while (schemasReader.Read())
                {
                    if (schemasReader.Name == "Name")
                    {
                        if (String.IsNullOrEmpty(resultName))
                            resultName = schemasReader.ReadString();
                        else
                            return DataGeneratorSR.DgDatabaseNameMultipleSchemas;
                    }
                }
            }

            return resultName;
        }
    }
}
