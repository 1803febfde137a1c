/*
 * Builds plain-text diagnostic reports: each public static method returns one section as a string
 * and turns failures into message text instead of throwing. Component checks start in
 * GetRegisteredComponents, which stores the search folder in the static componentDir. Each
 * tryAddCompInfo call then goes through AddComponentInfo, which switches the process working
 * directory to that folder, loads the assembly by relative name, and reads its version attributes,
 * its IsRegistered property and an optional native DllName. Other sections query WMI through
 * System.Management, or read WinSxS folders, the registry, the process list and log files, or
 * contact the trial server over HTTP and a raw socket. Concurrent calls share componentDir and the
 * working directory, so one call can redirect another's lookups.
 */
using System;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Text;
using System.Management;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Net;
using System.Net.Sockets;
namespace Neurotec.Diagnostics
{
	/**
	 * Type of Neurotechnologies Product.
	 */
    public enum DiagnosticAPIProductId
    {
		/// <summary>
		/// Values are only compared for equality in GetRegisteredComponents; each id selects which
		/// component blocks are appended to the report.
		/// </summary>
		VeriFinger = 1,
		VeriFinger_Extended = 2,
		VeriLook = 3,
		VeriLook_Extended = 4,
		VeriEye = 5,
		VeriEye_Extended = 6,
		MegaMatcher_Extended = 7,
		MegaMatcher = 8,
		SentiSight = 9
    }
	/**
	 * Functions used for Neurotechnologies products diagnostics.
	 */
    public class DiagnosticsAPI
    {
        /// <summary>
        /// Lowest runtime version that checkRuntimeVersion accepts when it compares the version
        /// field of a WinSxS folder name.
        /// </summary>
        private const string runtimeVersion = "8.0.50727.762";
        /// <summary>
        /// Byte limit for dumping licence and log files: smaller files are shown whole, larger ones
        /// are cut or omitted.
        /// </summary>
        private const int maxFileSize = 32000;
        private const int minKeyLen = 640;
        /// <summary>
        /// Set by GetRegisteredComponents and read by every AddComponentInfo call, so it must be
        /// assigned before any component lookup.
        /// </summary>
        private static string componentDir;
		/**
		 * Retrieves content of registered, available Neurotechnologies product components.
		 * @param id defines which Neurotechnologies components will be checked.
		 * @param folder defines where to look for components. If null or empty - uses current directory.
		 * @returns string containing information about registered and not registered Neurotec components. 
		 * Contains dll name, dll path and product version.
		 */
		public static string GetRegisteredComponents(DiagnosticAPIProductId id, string folder)
        {
            string contents = "";
            // The caller's working directory, given back when the report is done.
            string callerDir = Directory.GetCurrentDirectory();
            // The field is static, so it stays set after this call returns and later lookups reuse
            // it.
            componentDir = folder;
            // Null and empty both fall back to the process working directory, read here before any
            // component lookup changes it.
            if ((folder == null) || (folder == string.Empty))
            {
                componentDir = System.IO.Directory.GetCurrentDirectory();
            }
            // These core and image lines appear for every id. The one-argument tryAddCompInfo
            // looks for a DLL named after the type, so type A.B is looked for in A.B.dll. The
            // two-argument form names a DLL that holds several types.
            contents += "Component info:\n" +
                "Microsoft .NET Framework: Ver "+Environment.Version.ToString()+"\n" +
                tryAddCompInfo("Neurotec.NCore", "Neurotec.dll") +
                tryAddCompInfo("Neurotec.Images.NImages", "Neurotec.Images.dll");
            // The product blocks are independent ifs, so an extended id can match both its base
            // block and the cluster and licensing block. For example, the extended fingerprint id
            // adds five fingerprint lines and then the cluster and licensing lines.
            if ((id == DiagnosticAPIProductId.VeriFinger) || (id == DiagnosticAPIProductId.VeriFinger_Extended))
            {
                contents += tryAddCompInfo("Neurotec.Biometrics.FPScannerMan")
                    +tryAddCompInfo("Neurotec.Biometrics.NFExtractor")
                    +tryAddCompInfo("Neurotec.Biometrics.Gui.NFView", "Neurotec.Biometrics.Gui.dll")
                    +tryAddCompInfo("Neurotec.Biometrics.NMatcher")
                    +tryAddCompInfo("Neurotec.Biometrics.NTemplate");
            }
            if ((id == DiagnosticAPIProductId.VeriLook) || (id == DiagnosticAPIProductId.VeriLook_Extended))
            {
                contents += tryAddCompInfo("Neurotec.Cameras.CameraMan")
                    +tryAddCompInfo("Neurotec.Biometrics.NLExtractor")
                    +tryAddCompInfo("Neurotec.Biometrics.Gui.NLView", "Neurotec.Biometrics.Gui.dll")
                    +tryAddCompInfo("Neurotec.Biometrics.NMatcher")
                    +tryAddCompInfo("Neurotec.Biometrics.NTemplate");
            }
            if ((id == DiagnosticAPIProductId.VeriEye) || (id == DiagnosticAPIProductId.VeriEye_Extended))
            {
                contents += tryAddCompInfo("Neurotec.Biometrics.NEExtractor")
                    +tryAddCompInfo("Neurotec.Biometrics.Gui.NEView", "Neurotec.Biometrics.Gui.dll")
                    +tryAddCompInfo("Neurotec.Biometrics.NMatcher")
                    +tryAddCompInfo("Neurotec.Biometrics.NTemplate");
            }
            if (id == DiagnosticAPIProductId.SentiSight)
            {
                contents += tryAddCompInfo("Neurotec.SentiSight.SentiSightEngine", "Neurotec.SentiSight.dll")
                    + tryAddCompInfo("Neurotec.Cameras.CameraMan", "Neurotec.Cameras.CameraMan.dll")
                    + tryAddCompInfo("Neurotec.Video.NVideoReader", "Neurotec.Video.dll");
            }
            if ((id == DiagnosticAPIProductId.VeriFinger_Extended) || (id == DiagnosticAPIProductId.VeriLook_Extended))
            {
                contents += tryAddCompInfo("Neurotec.Cluster.Communication", "Neurotec.Cluster.dll")
                    +tryAddCompInfo("Neurotec.Licensing.NLicensing", "Neurotec.Licensing.dll");
            }
            if ((id == DiagnosticAPIProductId.MegaMatcher) || (id == DiagnosticAPIProductId.MegaMatcher_Extended))
            {
                // The core and image lookups have already set the working directory to
                // componentDir, so prevDir normally holds that folder.
                string prevDir = Directory.GetCurrentDirectory();
                contents += "\nClient and Server:\n" +
                    tryAddCompInfo("Neurotec.Biometrics.ANTemplate")
                   + tryAddCompInfo("Neurotec.Biometrics.Bdif")
                    + tryAddCompInfo("Neurotec.Biometrics.Cbeff")
                    + tryAddCompInfo("Neurotec.Biometrics.FPScannerMan")
                    + tryAddCompInfo("Neurotec.Biometrics.Gui.NFView", "Neurotec.Biometrics.Gui.dll")
                    + tryAddCompInfo("Neurotec.Biometrics.Gui.NLView", "Neurotec.Biometrics.Gui.dll")
                    + tryAddCompInfo("Neurotec.Biometrics.NFClassifier")
                    + tryAddCompInfo("Neurotec.Biometrics.NFExtractor")
                    + tryAddCompInfo("Neurotec.Biometrics.Nfiq")
                    + tryAddCompInfo("Neurotec.Biometrics.NFSegmenter")
                    + tryAddCompInfo("Neurotec.Biometrics.NLExtractor")
                    + tryAddCompInfo("Neurotec.Biometrics.NMatcher")
                    + tryAddCompInfo("Neurotec.Biometrics.NTemplate")
                    + tryAddCompInfo("Neurotec.Cameras.CameraMan")
                    + tryAddCompInfo("Neurotec.Cluster.Communication", "Neurotec.Cluster.dll")
                    + tryAddCompInfo("Neurotec.Images.Processing.Ngip", "Neurotec.Images.Processing.Grayscale.dll")
                    + tryAddCompInfo("Neurotec.Images.Processing.Nrgbip", "Neurotec.Images.Processing.Rgb.dll")
                    + tryAddCompInfo("Neurotec.Licensing.NLicensing", "Neurotec.Licensing.dll");                   
                // Only the extended matcher id also reports the cluster_node subfolder below
                // prevDir.
                if (id == DiagnosticAPIProductId.MegaMatcher_Extended)
                {
                    contents += "\nCluster node:\n";
                    try
                    {
                        // If the subfolder does not exist, SetCurrentDirectory throws, the catch
                        // adds one error line, and the cluster lines are skipped.
                        Directory.SetCurrentDirectory(prevDir + "\\cluster_node");
                        // Each lookup changes to componentDir first, so it must name the subfolder.
                        componentDir = Directory.GetCurrentDirectory();
                        contents += tryAddCompInfo("Neurotec.NCore", "Neurotec.dll")
                                    + tryAddCompInfo("Neurotec.Biometrics.NMatcher")
                                    + tryAddCompInfo("Neurotec.Biometrics.NTemplate");
                    }
                    catch (Exception e)
                    {
                        contents += "Cant retrieve data. " + e.Message;
                    }
                }
                // Restores the directory saved in prevDir, whether the cluster_node block ran,
                // failed or was skipped.
                Directory.SetCurrentDirectory(prevDir);
            }
            Directory.SetCurrentDirectory(callerDir);
            return contents ;	        
        }
		/**
		 * Retrieves information about installed Visual C++ runtimes.
		 * @returns string containing data about installed runtimes.
		 */ 
		public static string GetInstalledRuntimesInfo()
        {
            string result = "Installed runtimes: ";
            bool runtimeOk = false;
            string[] subdirectoryEntries;
            try
            {
                // SystemDirectory plus \.. points at the Windows folder; every side-by-side folder
                // whose name contains the VC80 CRT pattern is listed and passed to
                // checkRuntimeVersion.
                subdirectoryEntries = Directory.GetDirectories(Environment.SystemDirectory + "\\..\\WinSxS", "*Microsoft.VC80.CRT*");
                string appPath = Environment.GetFolderPath(System.Environment.SpecialFolder.Startup);
                foreach (string subdirectory in subdirectoryEntries)
                {
                    // Keeps only the last path segment; C:\W\WinSxS\a_b gives a_b.
                    string shortname = subdirectory.Substring(subdirectory.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                    if (checkRuntimeVersion(shortname) == true) runtimeOk = true;
                    result += "\n" + shortname;
                }
            }
            catch (System.Exception exception)
            {
                // Any failure, such as a missing WinSxS folder, returns the text gathered so far
                // plus the message, and the missing-runtime warning is not added.
                return result+"Error retrieving data. "+exception.Message+"\n"; 
            }


            // The warning appears when no listed folder reached runtimeVersion, including when no
            // folder matched at all.
            if (runtimeOk == false) result += "\n\nVisual C++ Runtime not detected! You should have at least version 8.0.50727.762\nYou can find it at <ProductInstallationFolder>\\install\\Visual C++ 2005 Redistributable\\";
            return result + "\n";       
        }
		/**
		 * Test http connection to Briradex trial server.
		 * @returns
		 * string containing trial server response, or the error message if trial server can not be accessed.
		*/		
        public static string TestTrialServerHttp()
        {
            // Returns the response body on success and the exception text on any failure, so
            // callers get both as plain strings. A non-success status makes GetResponse throw a
            // WebException, which the catch returns as text.
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create("http://trialserver.example/cgi-bin/cgi");
                HttpWebResponse response = (HttpWebResponse)req.GetResponse();
                StreamReader reader = new StreamReader(response.GetResponseStream());
                string strBuff = reader.ReadToEnd();
                reader.Close();
                response.Close();
                return strBuff;
            }
            catch (System.Exception exception)
            {
                return exception.Message;
            }
        }
		/**
		 * Test socket connection to Briradex trial server.
		 * @remarks Do not use framework web request because it uses http1.1, but cgi file requires 1.0
		*/
        public static string TestTrialServerSockets()
        {
            try
            {
                // The request is written by hand so it goes out as HTTP/1.0, as the remark above
                // requires; the empty line ends the headers.
                string req = "GET /cgi-bin/cgi HTTP/1.0\r\nUser-Agent: Socket Test\r\n\r\n";
                int bufSize = 10000;
                Byte[] bufOut = new Byte[bufSize];
                int mtimeOut = 5000;

                // The receive loop stops once at least this many bytes have arrived. A shorter
                // reply relies on the counter to end the loop.
                int responseSz = 190;

                // Both timeouts are in milliseconds; a send or receive that waits longer throws a
                // SocketException, which the catch returns as its message.
                Socket sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                sock.SendTimeout = mtimeOut;
                sock.ReceiveTimeout = mtimeOut;
                sock.Connect("trialserver.example", 80);
                sock.Send(Encoding.ASCII.GetBytes(req));

                int nBytes = 0;
                // Caps the loop at ten Receive calls. After the server closes the connection,
                // Receive returns 0 each time, so only the counter ends the loop.
                int timeOutCounter = 10;
                while (nBytes < responseSz && timeOutCounter != 0)
                {
                    // Each call writes at offset nBytes into the space still free in bufOut, so
                    // partial reads build one contiguous reply.
                    nBytes += sock.Receive(bufOut, nBytes, (bufSize - nBytes), SocketFlags.None);
                    timeOutCounter--;
                }                 
                sock.Close();


                //Data replaced with 'something else', bacause command line in nbis can't parse null chars.
                // so replace nulls with 0x0A - nbis.dll parses strings using "\n" as delimeter.
                for (int i = 0; i < nBytes; i++)
                {
                    if (bufOut[i] == 0x00) bufOut[i] = 0x0A;
                }
                bufOut[nBytes] = 0x00; //zero terminate string
                // parse output
                string output = Encoding.ASCII.GetString(bufOut, 0, nBytes);
                // Drops the status line and headers up to the first empty line, so "HTTP/1.0 200
                // OK\r\n\r\nX" leaves "X". If no empty line is found, IndexOf gives -1 and only
                // the first three characters are dropped.
                output = output.Substring(output.IndexOf("\r\n\r\n") + 4);
                // A body that starts with '<' after leading whitespace is treated as an HTML page.
                // An empty body makes the index throw, and the catch returns that exception's
                // message.
                if (output.TrimStart()[0] == '<') return "Bad data received. HTML text:\n " + output;
                return output;
                
            }
            catch (System.Exception exception)
            {
                return exception.Message;
            }
        }
        /// <summary>
        /// Retrieves external ip address.
        /// </summary>
        public static string GetMyIP()
        {
            System.Net.WebClient c = new System.Net.WebClient();
            System.Text.UTF8Encoding utf = new System.Text.UTF8Encoding();
            // Any reply that does not parse as a bare IP address, as well as any network error,
            // yields the fixed failure text.
            try
            {
                string data = utf.GetString(c.DownloadData("http://www.whatismyip.com/automation/n09230945.asp"));
                IPAddress ip = IPAddress.Parse(data);
                return ip.ToString();

            }
            catch
            {
                return "Failed to retrieve IP address";
            }

        }
        /// <summary>
        /// Retrieves trial period end date and time.
        /// </summary>
        public static string GetTrialTimeLeft()
        {
            try
            {

                System.Net.WebClient c = new System.Net.WebClient();

                // The reply is split on '\n'. Its first line must match the header exactly, and
                // the lines after it are copied one per line into the result.
                string strBuff = c.DownloadString("http://trialserver.example/cgi-bin/stats.cgi");

                string[] parts = strBuff.Split('\n');

                StringBuilder result = new StringBuilder();
                // Any other first line gives the fixed bad-data message instead of a partial
                // result.
                if (parts.Length == 0 || parts[0] != "Time left for trial products:")
                {
                    return "Bad data received from server.";
                }

                // Starts at 1 to skip the header. AppendLine adds the environment newline after
                // every part, including an empty last one.
                for (int i = 1; i < parts.Length; i++)
                {
                    result.AppendLine(parts[i]);
                }


                return result.ToString();


            }
            catch
            {
                return "Error retrieving data.";
            }

        }
		/**
		 * Retrieves content of PATH system environment variable.
		 */
        public static string GetPathEnvVariable()
        {
            // Returns null when PATH is not set.
            return Environment.GetEnvironmentVariable("PATH");
        }
		/**
		 * Retrieves information about the com FPScannerMan.dll and FPSmm folder contents.
		 * folder defines where to look for component. If null or empty string, gets value from registry.
		 */
        public static string GetComLibsAndFPSmmContents(string folder)
        {
            string result = "FPScannerManCom: ";
            // Opens a type library registration under HKEY_CLASSES_ROOT. When the key or its
            // default value is absent, the component is reported as not installed.
            // A registry that cannot open the key (Mono throws for this path) counts as absent.
            RegistryKey fpSmCmpKey = null;
            try
            {
                fpSmCmpKey = Registry.ClassesRoot.OpenSubKey("\\TypeLib\\{24E40465-FFA5-48A1-8D4D-89B660B89C44}\\1.0\\0\\win32");
            }
            catch
            {
            }
            // reads registry path string
            if (fpSmCmpKey != null && fpSmCmpKey.GetValue("") != null)
            {
                // The key's default value holds the registered file path. FPScannerMan.dll is
                // always looked for in that file's folder, whatever folder is passed.
                string filePath = fpSmCmpKey.GetValue("").ToString();
                // With a folder given, FPSmm is looked for directly inside it and that folder is
                // shown as the location, so C:\X gives C:\X\FPSmm.
                string FPSmmPath = folder;
                string fpSmmDir = folder + "\\FPSmm";
                bool exists = Directory.Exists(fpSmmDir);

                // With null or empty, FPSmm is looked for next to the registered file, and the
                // registered path is shown as the location.
                if((folder == null) || (folder == string.Empty))
                {
                    FPSmmPath = filePath;
                    fpSmmDir = Path.GetDirectoryName(filePath) + "\\FPSmm";
                    exists = Directory.Exists(fpSmmDir);
                }

                result += "\nFPScannerMan.dll present: " + File.Exists(Path.GetDirectoryName(filePath) + "\\FPScannerMan.dll");
                result += "\nLocation: " + filePath;
                result += "\nFPSmm folder present: " + exists;
                result += "\nLocation: " + FPSmmPath;
                result += "\nContents of FPSmm:\n";
                if (exists == true)
                {
                    string[] fileNames = Directory.GetFiles(fpSmmDir);
                    // More than 100 files are flagged, not listed, which keeps the report bounded.
                    if (fileNames.Length > 100) result += "\tNo way. More then 100 files!";
                    else
                    {
                        foreach (string file in fileNames)
                        {
                            result += "\t" + Path.GetFileName(file) + "\n";
                        }
                    }
                }
            }
            else
            {
                result += "Not installed.";
            }


            return result;
        }
        private static string ReadLicFile(string paramName, string licFile)
        {
            // Both names empty means nothing to report and gives an empty string; every other path
            // ends the text with a newline.
            if ((paramName == "") && (licFile == "")) return String.Empty;
            string ret = paramName + ":";
            try
            {
                if (licFile != "")
                {
                    if (!File.Exists(licFile))
                    {
                        ret += " not found";
                    }
                    else
                    {
                        StreamReader re = new StreamReader(licFile);
                        // Seeking the underlying stream to its end makes the position equal the
                        // file size in bytes.
                        re.BaseStream.Seek(0, System.IO.SeekOrigin.End);
                        int length = (int)re.BaseStream.Position;

                        ret += " size: " + length + " file: " + licFile;
                        // Only files below maxFileSize have their contents copied in; a 40000-byte
                        // file reports its size and path only. The stream is rewound first because
                        // the size check left it at the end.
                        if (length < maxFileSize)
                        {
                            re.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
                            ret += "\n" + re.ReadToEnd();
                        }

                        re.Close();
                    }
                }
                else
                {
                    ret += " not selected";
                }
            }
            catch (System.Exception exception)
            {
                // The error text follows the parameter name and any partial text, so the line
                // still shows which file failed.
                ret += "Error retrieving data. " + exception.Message + "\n";
            } 

            return ret + "\n";
        }
        /// <summary>
        /// Gives every component exactly one newline-terminated line. Any exception, such as a
        /// missing type or attribute, becomes an error line that keeps the type name.
        /// </summary>
        private static string tryAddCompInfo(string fullTypeName, string dllName)
        {
            try
            {
                return AddComponentInfo(fullTypeName, dllName) + "\n";
            }
            catch (System.Exception exception)
            {
                return fullTypeName + ": " + "Error retrieving data. " + exception.Message + "\n";
            }
        }
        private static string tryAddCompInfo(string fullTypeName)
        {
            // The default DLL name is the type name plus .dll; X.Y gives X.Y.dll.
            return tryAddCompInfo(fullTypeName, fullTypeName + ".dll");
        }
        private static string AddComponentInfo(string fullTypeName, string dllName)
        {
            // Setting the working directory first makes the relative dllName, and later the
            // relative DllName and GetLastWriteTime paths, resolve inside componentDir.
            Directory.SetCurrentDirectory(componentDir);
            Assembly assembly;
            try
            {
                // A load failure returns a short message here rather than the error-line form that
                // tryAddCompInfo builds.
                assembly = Assembly.LoadFrom(dllName);
            }
            catch (System.Exception exception)
            {
                return fullTypeName + ": " + exception.Message;
            }
            // GetType returns null when the type is absent; the next line then throws, and
            // tryAddCompInfo reports the error.
            Type type = assembly.GetType(fullTypeName);
            // IsRegistered is used only when it is a readable bool. Any other shape falls back to
            // the line without registration state.
            PropertyInfo isRegisteredProperty = type.GetProperty("IsRegistered");
            if (isRegisteredProperty != null)
            {
                if ((isRegisteredProperty.PropertyType != typeof(bool)) || (!isRegisteredProperty.CanRead))
                {
                    isRegisteredProperty = null;
                }
            }

            AssemblyTitleAttribute title = ((AssemblyTitleAttribute)assembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), false)[0]);
            Version version = assembly.GetName().Version;
            AssemblyInformationalVersionAttribute[] informationalVersions =
                    ((AssemblyInformationalVersionAttribute[])
                    (assembly.GetCustomAttributes(typeof(AssemblyInformationalVersionAttribute), false)));
            AssemblyCopyrightAttribute copyright =
                    ((AssemblyCopyrightAttribute)(assembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false)[0]));

            string ret;
            if (isRegisteredProperty != null)
            {
                bool isRegistered = false;
                try
                {
                    // The property is read as static. If the getter throws, or the property is not
                    // static, the empty catch leaves the value false and the report shows No.
                    isRegistered = (bool)isRegisteredProperty.GetValue(null, null);
                }
                catch
                {
                }
                string isRegisteredStr = isRegistered ? "Yes" : "No";
                // The informational version is preferred; the assembly version is used only when
                // that attribute is absent.
                ret = string.Format("{0}: Ver {1}, IsReg: {2}", title.Title, informationalVersions.Length == 0 ? version.ToString() : informationalVersions[0].InformationalVersion, isRegisteredStr); 
            }
            else
            {
                ret = string.Format("{0}: Ver {1}", title.Title, informationalVersions.Length == 0 ? version.ToString() : informationalVersions[0].InformationalVersion); 
            }
            ret += ", Created: " + File.GetLastWriteTime(dllName);

            string dllNameVal = null;
            // A public static string field named DllName, when present, names a native library
            // whose file version is reported on an extra indented line.
            FieldInfo dllNameField = type.GetField("DllName");
            if (dllNameField != null)
            {
                if ((dllNameField.FieldType == typeof(string)) && (dllNameField.IsStatic))
                {
                    dllNameVal = (string)dllNameField.GetValue(null);
                }
            }

            if (dllNameVal != null)
            {
                FileVersionInfo headerInfo = null;
                try
                {
                    // The library is loaded before the version lookup. An exception from either
                    // call returns a short message and drops the text built so far.
                    LoadLibrary(dllNameVal);
                    headerInfo = FileVersionInfo.GetVersionInfo(dllNameVal);
                }
                catch (System.Exception exception)
                {
                    return fullTypeName + ": " + exception.Message;
                }               
                
                if (headerInfo != null)
                {
                    // Builds the version from the four file version parts, so parts 4, 2, 0 and 1
                    // print as 4.2.0.1.
                    ret = string.Format("{0}\n    {1}: Ver {2}", ret, headerInfo.FileDescription, new Version(headerInfo.FileMajorPart, headerInfo.FileMinorPart, headerInfo.FileBuildPart, headerInfo.FilePrivatePart).ToString()); 
                }
                ret += ", Created: " + File.GetLastWriteTime(dllNameVal);
            }
            return ret;
        }
        private static bool checkRuntimeVersion(string str)
        {
            try
            {
                // Takes the text between the third and fourth underscores. In a_b_c_1.2.3_d the
                // underscores sit at 1, 3, 5 and 11, so the substring starting at 6 with length 5
                // is 1.2.3. With fewer underscores an IndexOf returns -1, Substring throws, and
                // the catch returns false.
                int startIndex = str.IndexOf('_', 0);
                startIndex = str.IndexOf('_', startIndex + 1);
                startIndex = str.IndexOf('_', startIndex + 1);
                int endeIndex = str.IndexOf('_', startIndex + 1);
                string version = str.Substring(startIndex + 1, endeIndex - (startIndex + 1));
                // The version field and runtimeVersion are compared part by part as numbers; a
                // field that is no version makes Version throw, and the catch returns false.
                if (new Version(version).CompareTo(new Version(runtimeVersion)) >= 0) return true;
                return false;
            }
            catch { return false; }
        }
        private static string getCPUInformation()
        {
            string retValue = string.Empty;
            int i = 1;
        	
            try
            {
                retValue += "Processor information:\n";
                // The first query reads one Win32_ComputerSystem row for the processor and logical
                // processor counts. The logical count has its own try, so a missing property only
                // skips that line.
                WqlObjectQuery systemQuery = new WqlObjectQuery("select * from Win32_ComputerSystem");
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(systemQuery);
                foreach (ManagementObject mo in searcher.Get())
                {

                    retValue += "Number of processors: " + mo["NumberOfProcessors"].ToString().Trim() + "\n";
                    try
                    {
                        retValue += "Number of logical processors: " + mo["NumberOfLogicalProcessors"].ToString().Trim() + "\n";
                    }
                    catch
                    {
                    }
                    retValue += "\n";
                }

                // The second query yields one Win32_Processor row per processor, numbered from 1
                // by i.
                WqlObjectQuery processorQuery = new WqlObjectQuery("select * from Win32_Processor");
                searcher = new ManagementObjectSearcher(processorQuery);
                foreach (ManagementObject mo in searcher.Get())
                {
                    retValue += i.ToString() + " processor information:\n";
                    i++;
                    retValue += "Name: " + mo["Name"].ToString().Trim() + "\n";
                    retValue += "Max speed: " + mo["MaxClockSpeed"].ToString().Trim() + " Mhz\n";
                    try
                    {
                        // Architecture arrives as a number and is mapped to a name; codes not
                        // listed print Unknown.
                        int arch = int.Parse(mo["Architecture"].ToString().Trim());
                        string archstr = "Architecture: ";
                        switch (arch)
                        {
                            case 0:
                                archstr += "x86";
                                break;
                            case 1:
                                archstr += "MIPS";
                                break;
                            case 2:
                                archstr += "Alpha";
                                break;
                            case 3:
                                archstr += "PowerPC";
                                break;
                            case 6:
                                archstr += "Intel Itanium Processor Family (IPF)";
                                break;
                            case 9:
                                archstr += "x64";
                                break;
                            default:
                                archstr += "Unknown";
                                break;
                        }
                        archstr += "\n";
                        retValue += archstr;
                        retValue += "Cores: " + mo["NumberOfCores"].ToString().Trim() + "\n";
                        // More logical processors than cores is reported as hyperthreading. A
                        // failure anywhere in this block drops the rest of this processor's
                        // details but keeps its name and speed.
                        if (int.Parse(mo["NumberOfCores"].ToString().Trim()) <
                            int.Parse(mo["NumberOfLogicalProcessors"].ToString().Trim()))
                            retValue += "Hyperthreading enabled(" +
                                            mo["NumberOfLogicalProcessors"].ToString().Trim() +
                                            ")\n";
                    }
                    catch
                    {
                    }

                    retValue += "\n";
                }
	
                // A failure outside the inner tries discards everything gathered, including the
                // header, and returns an empty string.
                return retValue;
            }
            catch
            {
            }
            return string.Empty;
        }
        private static string getRamInformation()
        {
            string retValue = string.Empty;
            int totalsz = 0;
            int sl = 1;
            retValue += "Memory information:\n";
            try
            {
                WqlObjectQuery physmQuery = new WqlObjectQuery("select * from Win32_PhysicalMemory");
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(physmQuery);
                foreach (ManagementObject item in searcher.Get())
                {
                    // Capacity is in bytes; dividing by 1048576 gives whole megabytes, so
                    // 4294967296 bytes gives 4096 Mb. Each stick is truncated before it is added
                    // to the total.
                    long val = long.Parse(item["Capacity"].ToString().Trim());
                    int mb = (int)(val / 1048576);
                    totalsz += mb;
                    retValue += string.Format("Size {0}: {1} ({2} Mb)\n", sl, val, mb);
                    sl++;
                }
                retValue += string.Format("Total size: {0} Mb\n", totalsz);
                return retValue;
            }
            catch
            {
            }
            // Any failure, such as an unparsable capacity, returns an empty string rather than the
            // partial list and header.
            return string.Empty;
        }
		/**
		 * Retrieves general platform information (OS version, processors, memory).
		 */ 
		public static string GetGeneralInfo()
        {
            string result = "General info:\n";
            result += "OS Version: ";

            // The platform enum name is kept as the fallback when the WMI query fails before
            // assigning a name.
            string os = Environment.OSVersion.Platform.ToString();


            try
            {
                WqlObjectQuery systemQuery = new WqlObjectQuery("select * from win32_OperatingSystem");
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(systemQuery);
                foreach (ManagementObject mo in searcher.Get())
                {
                    // The WMI Name holds the caption before the first '|', so "Caption|rest" keeps
                    // Caption. Without a '|', Substring throws and the catch keeps the full name
                    // already assigned.
                    os = mo["Name"].ToString();
                    os = os.Substring(0, os.IndexOf('|'));
                }

            }
            catch 
            {

            }

            // The version numbers and service pack come from Environment, not WMI, so they are
            // printed even when the query fails.
            result += string.Format("{0}. Version {1}.{2} (Build {3}). {4}\n",
                                                                    os,
                                                                    Environment.OSVersion.Version.Major,
                                                                    Environment.OSVersion.Version.Minor,
                                                                    Environment.OSVersion.Version.Build,
                                                                    Environment.OSVersion.ServicePack);
                       
            // Either helper returns an empty string on failure, so that section is then missing
            // without an error line.
            result += "\n" + getCPUInformation();
            result += getRamInformation();
            return result;
        }
		/**
		 * Retrieves information about running PG modules.
		 */ 
		public static string GetRunningPgInfo()
        {
            string result = "\nRunning pgs:\n";
            try
            {
                // Matches processes by the exact name pg. Reading MainModule can throw for
                // processes the caller may not inspect; that ends the scan and appends the outer
                // error line after the text already gathered.
                Process[] pgModules = Process.GetProcesses();
                bool pgRunning = false;
                foreach (Process pgModule in pgModules)
                {

                    if (pgModule.ProcessName == "pg")
                    {
                        pgRunning = true;
                        result += pgModule.MainModule.FileName + ", Created: " + File.GetLastWriteTime(pgModule.MainModule.FileName) + "\n";
                        FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(pgModule.MainModule.FileName);
                        // Commas in the file version string are turned into dots.
                        result += "    Company: " + fileVersionInfo.CompanyName +
                        "\n    Version: " + fileVersionInfo.FileVersion.Replace(',', '.') +
                        "\n    Description: " + fileVersionInfo.FileDescription +
                        "\n    Copyright: " + fileVersionInfo.LegalCopyright +
                        "\n\n";

                        result += "    Config: ";
                        // The configuration is expected as pgd.conf beside the running executable.
                        // A read failure is reported inside this entry and the scan continues.
                        string path = Path.GetDirectoryName(pgModule.MainModule.FileName) + "\\pgd.conf";


                        try
                        {
                            StreamReader pgConf = new StreamReader(path);
                            while (!pgConf.EndOfStream)
                            {
                                result += "\n    " + pgConf.ReadLine();
                            }
                            result += "\n";
                            pgConf.Close();
                        }
                        catch (System.Exception exception)
                        {
                            result += "Error: " + exception.Message + "\n";
                        }
                    }                   
                }

                // The no-pg message is added only when the scan finished without finding a match.
                if(pgRunning == false)
                {
                    result += "No pgs are running!";
                }
            }
            catch 
            {
                result += "Error retrieving data.\n";
            }
            result += "\npgd.log file: \n";
            try
            {
                //Index pg works with another user and writes log to windows\system32 folder
                string filename = System.Environment.SystemDirectory + "\\pgd.log";
                // FileShare.ReadWrite lets the log be opened while another process keeps it open
                // for writing.
                FileStream log = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                byte[] logData = new byte[10000];
                // Only the first 10000 bytes are read. Read may return fewer, so the decoded text
                // is cut to the returned length; a 300-byte log gives 300 characters.
                int length = log.Read(logData, 0, 10000);
                log.Close();
                result += Encoding.ASCII.GetString(logData).Substring(0, length);
            }
            catch(System.Exception exception)
            {
                // Unlike the other sections, this one appends the full exception text, including
                // the stack trace.
                result += "Error retrieving data.\n" + exception.ToString();
            }
            return result;
        }
        /// <summary>
        /// Retrieves activation wizard log file content.
        /// </summary>
        private static string readLogFile(string logFileName)
        {
            string result = "ActivationWizard Log File:";
            try
            {
                if (File.Exists(logFileName) == true)
                {
                    StreamReader wizLogFile = new StreamReader(logFileName);
                    wizLogFile.BaseStream.Seek(0, System.IO.SeekOrigin.End);
                    // Files below maxFileSize are read whole; larger ones show only their tail, so
                    // a 50000-byte log is read from offset 18000. The reader has not buffered
                    // anything yet, so ReadToEnd starts at the base stream's new position.
                    int length = (int)wizLogFile.BaseStream.Position;
                    if (length < maxFileSize)
                    {
                        wizLogFile.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
                    }
                    else
                    {
                        result += " TOO BIG. Showing last " + maxFileSize + " bytes";
                        wizLogFile.BaseStream.Seek(length - maxFileSize, System.IO.SeekOrigin.Begin);
                    }
                    result += "\n" + wizLogFile.ReadToEnd();
                    wizLogFile.Close();
                }
                else
                {
                    result += " not found";
                }
            }
            catch (System.Exception exception)
            {
                // On failure the message follows the header without any log text.
                return result + "Error retrieving data. " + exception.Message + "\n";
            } 

            return result;

        }
        /// <summary>
        /// Win32 LoadLibrary, called by AddComponentInfo on the native library named by DllName;
        /// CharSet.Auto selects the Unicode entry point on Unicode Windows.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr LoadLibrary(string fileName);
	}
}
