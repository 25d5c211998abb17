/*
 * Static file logger that does nothing until Enable is called, which picks a new timestamped file
 * under the user's temp folder and turns writing on. After that, each public Write call appends
 * one self-closing XML-style element recording the time, message type, text, and the calling
 * method, file and line read from the stack trace. Writes are serialized on a single lock, and
 * each call opens, appends to and closes the file.
 */
using System;
using System.IO;
using System.Diagnostics;

namespace RenmeVio.Tools
{
	public static class LTEventLog
	{
		#region Static Variables

		// The log file
		private static string _logFileName;

        // Control La apertura del log
        private static bool _isEnabled = false;
        
        /// <summary>
        /// Serializes appends so concurrent callers never interleave partial lines in the shared
        /// file.
        /// </summary>
        private static object _objWriteLock = new Object();

		#endregion

        #region Properties
        public static bool IsEnabled
        {
            get 
            {
                return _isEnabled;
            }
        }

        #endregion


        #region Static Constructor

        /// <summary>
        /// The file name is built before the flag is set, so a Write seeing the flag on finds a
        /// name already chosen; each further call switches to a fresh file.
        /// </summary>
        public static void Enable()
        {
            StartNewLog();

            _isEnabled = true;
        }

		static LTEventLog()
		{
            if (_isEnabled)
            {
                StartNewLog();
            }
		}

        private static void StartNewLog()
        {
            // Obtain top level directory for user temp files
            string sLogFile;

            // Creo nombre para los archivos
            //
            String sFechaActual;

            DateTime objFechaActual;

            objFechaActual = DateTime.Now;

            // Parts are not zero-padded, so minute 5 appears as "5", not "05".
            sFechaActual = String.Format("{0}-{1}-{2}-{3}-{4}-{5}-{6}",
                                         objFechaActual.Year,
                                         objFechaActual.Month,
                                         objFechaActual.Day,
                                         objFechaActual.Hour,
                                         objFechaActual.Minute,
                                         objFechaActual.Second,
                                         objFechaActual.Millisecond);


            // GetTempPath ends with a separator, so appending the folder name yields
            // temp\RenmeVio\ and then temp\RenmeVio\Log\.
            sLogFile = System.IO.Path.GetTempPath();
            sLogFile += @"RenmeVio\";

            //
            // Create the directory if it doesnt exist
            //
            if (!System.IO.Directory.Exists(sLogFile))
                System.IO.Directory.CreateDirectory(sLogFile);

            sLogFile += @"Log\";

            //
            // Create the directory if it doesnt exist
            //
            if (!System.IO.Directory.Exists(sLogFile))
                System.IO.Directory.CreateDirectory(sLogFile);

            // Millisecond precision keeps two logs started in the same second from getting the
            // same name.
            _logFileName = String.Format("{0}LT-{1}.log", sLogFile, sFechaActual);
        }


		#endregion

		#region Static Methods

        /// <summary>
        /// Frame 2 counts back from the private Write (0) through this overload (1) to the caller
        /// that should be reported, so this must stay a direct one-step call.
        /// </summary>
        public static void Write(MessageType aMsgType)
        {
            if (_isEnabled)
            {
                Write(aMsgType, String.Empty, 2);
            }
        }

        public static void Write(MessageType aMsgType, String aMessage)
        {
            if (_isEnabled)
            {
                Write(aMsgType, aMessage, 2);
            }
        }

		/// <summary>
		/// Write info to the Log file.
		/// </summary>
		/// <param name="aMessage">The information string you want to write to the log file.</param>
        private static void Write(MessageType aMsgType, String aMessage, int nStackTraceFrame)
		{
			try 
			{
                lock (_objWriteLock)
                {
				    // Append mode creates the file when missing and always positions at its end.
				    using(FileStream fs = new FileStream(_logFileName, FileMode.Append))
				    {
					    // Write the string to the log file
					    using(TextWriter writer = new StreamWriter(fs))
					    {              
						    try
						    {                
							    // Passing true captures file and line data, available only when
							    // debug symbols are present.
							    StackTrace stackTrace = new StackTrace(true);
                                StackFrame frame = stackTrace.GetFrame(nStackTraceFrame);
							    // A null file name or missing frame throws here, sending the entry
							    // to the fallback below.
							    FileInfo fileInfo = new FileInfo(frame.GetFileName());
							    DateTime CurrentTime;
							    

							    CurrentTime = DateTime.Now;

							    // fl holds only the file name, without its directory; ln is the
							    // source line of the call.
							    writer.WriteLine("<E  dt=\"{0}/{1}/{2} {3}:{4}:{5}.{6}\" mtp=\"{7}\" met=\"{8}\" msg=\"{9}\" fl=\"{10}\" ln=\"{11}\" />", 
								    CurrentTime.Year,
								    CurrentTime.Month,
								    CurrentTime.Day,
								    CurrentTime.Hour, 
								    CurrentTime.Minute, 
								    CurrentTime.Second, 
								    CurrentTime.Millisecond,
                                    aMsgType.ToString(),
								    frame.GetMethod().Name,
                                    aMessage,
								    fileInfo.Name,                                          
								    frame.GetFileLineNumber());
						    }
						    catch( Exception )
						    {
                                // The same element is written with "-" for method, file and line,
                                // so the entry is still recorded without caller details.
                                DateTime CurrentTime;
							    CurrentTime = DateTime.Now;

							    writer.WriteLine("<E  dt=\"{0}/{1}/{2} {3}:{4}:{5}.{6}\" mtp=\"{7}\" met=\"{8}\" msg=\"{9}\" fl=\"{10}\" ln=\"{11}\" />", 
								    CurrentTime.Year,
								    CurrentTime.Month,
								    CurrentTime.Day,
								    CurrentTime.Hour, 
								    CurrentTime.Minute, 
								    CurrentTime.Second, 
								    CurrentTime.Millisecond,
                                    aMsgType.ToString(),
								    "-",
                                    aMessage,
								    "-",                                          
								    "-");
						    }

					    // Close the file handle
                        writer.Close();
                        }
                    }
				}
			}
			catch(Exception)
			{
			}
		}
		

		#endregion

        #region Enumerations

        public enum MessageType
        {
            Start,
            End,
            Failed,
            Error,
            Warning,
            Message,
            Debug,
            Info,
            Session,
            Method,
            /// <summary>
            /// Shares Error's value, so the two names are interchangeable to callers.
            /// </summary>
            ERROR = Error
        }
        #endregion
    }
}
