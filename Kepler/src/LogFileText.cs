/*
 * Writes job progress for encode and publish runs as tab-separated lines to two text files at
 * once: a session log and a persistent log that is only ever appended to. It also copies those
 * lines into the log entry list of Globals.JOBQUEUE. Initialize or ReinitializeLogs must run first
 * to choose the paths and open a FileStream and an auto-flushing StreamWriter for each file;
 * CloseLogs or Dispose releases them. The public report methods build their text from resource
 * strings fetched by key through Strings.GetString and pass each line to
 * WriteFormattedStatusString. That method funnels into WriteLineToOutputPane, which moves the call
 * onto the thread that owns Form1's window when needed and then writes the same line to both files
 * and the entry list. Exceptions raised during that write are swallowed there and do not reach the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography.X509Certificates;

using System.Management;

using System.Diagnostics;

namespace Kepler
{
     /// <summary>
     /// Creates writeable session log file that also maintains a persistent log across sessions.
     /// </summary>
    public partial class LogFileText:IDisposable    
        {
        #region STATIC MEMBERS
        /// <summary>
        /// These are bare file names; Initialize combines them with the log folder from
        /// preferences. Each log type has its own pair: a session file that Initialize empties and
        /// a persistent file that is opened only in Append mode.
        /// </summary>
        private static string stENCODESESSIONLOGFILE = "session_log.txt";
        private static string stPERSISTENTENCODELOGFILE = "GeoExpress_log.txt";
        private static string stPUBLISHSESSIONLOGFILE = "publish_session_log.txt";
        private static string stPERSISTENTPUBLISHLOGFILE = "GeoExpressPublish_log.txt";

        internal static string stDEFAULTTYPEFACE = "Lucida Console";

        #endregion

        #region PRIVATE VARIABLES
        /// <summary>
        /// Flag to set when log files are open
        /// </summary>
        private bool m_bInitialized;

        /// <summary>
        /// Session log file
        /// </summary>
        private string m_stSessionLogFile;

        /// <summary>
        /// Persistent log file
        /// </summary>
        private string m_stPersistentLogFile;

        /// <summary>
        /// Session log file stream
        /// </summary>
        private FileStream m_fsSessionLog;

        /// <summary>
        /// Persistent log file stream
        /// </summary>
        private FileStream m_fsPersistentLog;

        /// <summary>
        /// Session log file stream writer
        /// </summary>
        private StreamWriter m_swSessionLog;

        /// <summary>
        /// Persistent log file stream writer
        /// </summary>
        private StreamWriter m_swPersistentLog;

        /// <summary>
        /// Encode or Publish log?
        /// </summary>
        private LogTypeENUM m_eiLogType;
        #endregion

        /// <summary>
        /// Initialize local variables
        /// </summary>
        /// <param name="logType">LogTypeENUM.Encode or LogTypeENUM.Publish</param>
        public LogFileText(LogTypeENUM logType)
        {
            // The constructor opens no files. Until Initialize or ReinitializeLogs succeeds, both
            // writers are null, so WriteLineToOutputPane skips the files but still adds entries to
            // the job queue list.
            m_bInitialized = false;

            m_stSessionLogFile = "";
            m_stPersistentLogFile = "";

            m_fsSessionLog = null;
            m_fsPersistentLog = null;

            m_swSessionLog = null;
            m_swPersistentLog = null;

            m_eiLogType = logType;
        }

        /// <summary>
        /// Close log files and release memory.
        /// </summary>
        private void CleanUp()
        {
            // The bool returned by CloseLogs is ignored here, so disposing a log that was never
            // opened ends quietly.
            CloseLogs();
        }
        
        /// <summary>
        /// Opens Session and Persistent Log FileStreams and StreamWriters.
        /// </summary>
        /// <returns>True on success.</returns>
        public bool Initialize()
        {
            string stPersLogName;
            string stSessionLogName;

            // The method returns false on every path except the one where both logs opened.
            bool bRetVal = false;
            FileStream fs = null;
            Exception xcp = null;
            
            // The log type picks the session file name. A value other than Encode or Publish gives
            // an empty name, and the path is then built from the log folder alone.
            switch(m_eiLogType)
                {
                case LogTypeENUM.Encode:
                    stSessionLogName = stENCODESESSIONLOGFILE;
                    break;

                case LogTypeENUM.Publish:
                    stSessionLogName = stPUBLISHSESSIONLOGFILE;
                    break;

                default:
                    stSessionLogName = "";
                    break;
                }


            // The log folder is read from Globals.PREFS on every call, so a changed folder
            // preference takes effect at the next Initialize.
            m_stSessionLogFile = Strings.AssembleFileName(
                                                         Globals.PREFS.GetLogFolder(),
                                                         stSessionLogName, null );

            switch(m_eiLogType)
                {
                case LogTypeENUM.Encode:
                    stPersLogName = stPERSISTENTENCODELOGFILE;
                    break;

                case LogTypeENUM.Publish:
                    stPersLogName = stPERSISTENTPUBLISHLOGFILE;
                    break;

                default:
                    stPersLogName = "";
                    break;
                }

            // The persistent path uses the same folder but a different name per log type, so
            // encode and publish histories are kept in separate files.
            m_stPersistentLogFile = Strings.AssembleFileName(
                                                             Globals.PREFS.GetLogFolder(), 
                                                            stPersLogName, null);
            try
                {
                // Opening with FileMode.Create and closing at once empties the session file before
                // the append writer is opened, so every Initialize starts a fresh session file.
                // The persistent file is never opened this way and keeps its history.
                fs = new FileStream(
                                    m_stSessionLogFile, FileMode.Create,
                                    FileAccess.ReadWrite,
                                    FileShare.ReadWrite );

                fs.Close();
                }
            catch (Exception xxx)
                {
                // A failure to empty the file does not stop the method. OpenSessionLog then
                // appends to the old contents, or shows its own error if the file cannot be opened
                // at all.
                xcp = xxx;
                }

            // OpenSessionLog and OpenPersistentLog show their own error message on failure, so
            // this method only returns false.
            if(OpenSessionLog( m_stSessionLogFile ) == false)
                {
                return bRetVal;
                }

            // If this step fails, the session log stays open while m_bInitialized stays false. A
            // later ReinitializeLogs still works because OpenSessionLog closes the old session
            // streams itself.
            if(OpenPersistentLog( m_stPersistentLogFile ) == false)
                {
                return bRetVal;
                }

            // The flag set here tells ReinitializeLogs to close the logs before it reopens them.
            // Unlike ReinitializeLogs with a reset, Initialize writes no session header.
            if(m_fsSessionLog != null && m_swSessionLog != null)
                {
                if( m_fsPersistentLog != null && m_swPersistentLog != null )
                    {
                    m_bInitialized = true;
                    bRetVal = true;
                    }
                else
                    {
                    Globals.ShowErrorMessage(
                        Strings.GetString("ERROR_OPENINGPERSISTENTLOG") );
                    }
                }
            else
                {
                Globals.ShowErrorMessage(
                    Strings.GetString("ERROR_OPENINGSESSIONLOG") );
                }

            return bRetVal;
            }
        
        /// <summary>
        /// Close Session and Persistent Logs
        /// </summary>
        /// <returns>true on success</returns>
        public bool CloseLogs()
        {
            // The flag is cleared before any close is tried, so even a failed close leaves the
            // object marked as not initialized.
            m_bInitialized = false;

            try
            {

            // Closing a StreamWriter also closes the FileStream under it, so the FileStream Close
            // calls that follow have nothing left to do. If any of the four fields is null, for
            // example before Initialize, a NullReferenceException is caught and the fields after
            // it keep their values.
            m_swSessionLog.Close();
            m_swPersistentLog.Close();

            m_fsSessionLog.Close();
            m_fsPersistentLog.Close();

            // With the writers nulled, later log lines skip the files but still reach the job
            // queue list.
            m_swSessionLog = null;
            m_swPersistentLog = null;

            m_fsSessionLog = null;
            m_fsPersistentLog = null;
            }
            catch(Exception _exception)
            {
                // Failure is reported only through the return value. Dispose, through CleanUp,
                // ignores it.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Close session and persistent logs and reopen them
        /// </summary>
        /// <param name="stSessionLog">Session Log file path</param>
        /// <param name="stPersistentLog">Persistent Log file path</param>
        /// <param name="bResetSession">Reset the session log?</param>
        /// <returns>true on success</returns>
        public bool ReinitializeLogs( string stSessionLog, string stPersistentLog, bool bResetSession )
            {
            bool bRetVal = false;

            // CloseLogs runs only after a complete earlier open. After a partial open,
            // OpenSessionLog and OpenPersistentLog close whatever is still open before they
            // reopen.
            if( m_bInitialized && (CloseLogs() == false) )
                {
                return false;
                }

            if( bResetSession )
                {
                try
                    {
                    // This truncates the file named by stSessionLog, the log about to be opened.
                    // The new path is only stored once OpenSessionLog succeeds. A failure to
                    // truncate is ignored and the old contents are kept.
                    FileStream fs = new FileStream(
                                                  stSessionLog, FileMode.Create,
                                                  FileAccess.ReadWrite,
                                                  FileShare.ReadWrite );

                    fs.Close();
                    }
                catch(Exception)
                    {
                    }
                }

            // Unlike Initialize, the caller supplies both paths. Each path is stored in its field
            // only when its open succeeds, so after a failure GetSessionLogFilePath still returns
            // the earlier path.
            if(OpenSessionLog( stSessionLog ) == false)
                {
                return bRetVal;
                }

            if( OpenPersistentLog( stPersistentLog ) == false)
                {
                return bRetVal;
                }

            if(m_fsSessionLog != null && m_swSessionLog != null)
                {
                if( m_fsPersistentLog != null && m_swPersistentLog != null )
                    {
                    // The header is written only when the session file was just emptied, so
                    // reopening a kept session log does not repeat the header in the middle of it.
                    if( bResetSession )
                        {
                        SessionLogHeader();
                        }

                    m_bInitialized = true;
                    bRetVal = true;
                    }
                else
                    {
                    Globals.ShowErrorMessage(
                        Strings.GetString("ERROR_OPENINGPERSISTENTLOG") );
                    }
                }
            else
                {
                Globals.ShowErrorMessage(
                    Strings.GetString("ERROR_OPENINGSESSIONLOG") );
                }

            return bRetVal;
            }

        /// <summary>
        /// Returns the path Initialize assembled, even if opening that path then failed, or the
        /// path from the last successful ReinitializeLogs. Before either has run it returns an
        /// empty string.
        /// </summary>
        public string GetSessionLogFilePath()
        {
            return m_stSessionLogFile;
        }

        /// <summary>
        /// This static lookup returns the same session file names that Initialize uses. Any other
        /// log type gives an empty string.
        /// </summary>
        public static string GetSessionLogFileName(LogTypeENUM eiLogType)
        {
            
            switch (eiLogType) 
            {
                case LogTypeENUM.Encode:

                    return stENCODESESSIONLOGFILE;

                case LogTypeENUM.Publish:

                    return stPUBLISHSESSIONLOGFILE;

            }
            return "";


        }

        /// <summary>
        /// This is the persistent-log counterpart of GetSessionLogFileName, with the same empty
        /// result for any other log type.
        /// </summary>
        public static string GetPersistentLogFileName(LogTypeENUM eiLogType)
        {

            switch (eiLogType)
            {
                case LogTypeENUM.Encode:

                    return stPERSISTENTENCODELOGFILE;

                case LogTypeENUM.Publish:

                    return stPERSISTENTPUBLISHLOGFILE;

            }
            return "";


        }
#pragma warning disable 649, 169
#pragma warning disable 414
        /// <summary>
        /// Write "beginning session" info to file
        /// </summary>
        /// <param name="settings">EncodeSettings for this job</param>
        /// <param name="dtStart">Time that we started encoding this job</param>
        public unsafe void BeginSession( ref EncodeSettings settings,
                                         System.DateTime* dtStart)
            {
            string stThreads;
            // Only the reference is copied here; a null settings object writes nothing at all, not
            // even the start time.
            EncodeSettings _EncodeSettings = settings;
            if(_EncodeSettings != null)
                {
                // A dashed line is written first to separate this job's block from earlier entries
                // in the file and the list.
                string stTempText = "--------------------------------------------------";
                WriteFormattedStatusString(_EncodeSettings.iJobID, stTempText, null);
                
                // The thread count picks singular or plural. For example, 1 gives "(1 thread)" and
                // 4 gives "(4 threads)"; 0 also takes the singular form because only values above
                // 1 switch.
                stThreads = String.Format("({0} thread)", settings.getNThreads());
                if(settings.getNThreads() > 1)
                    {
                    stThreads = String.Format("({0} threads)", settings.getNThreads());
                    }

                stTempText = String.Format("{0} {1} {2}", Strings.GetString("LOG_ENCODEJOBNAME"), settings.stDisplayName, stThreads);
                WriteFormattedStatusString(settings.iJobID, stTempText, null );
                
                // The job type line comes from the optimal encode operation, cast to the encode
                // operation enum, together with the output format; Module1 turns both into text.
                stTempText = String.Format("{0} {1}", Strings.GetString("LOG_ENCODEJOBTYPE"),
                                            Module1.GetEncodeOperationLogMessage((TelveLix.EncodeProps.EncodeOperationENUM)settings.GetOptimalEncodeOperation(), settings.getOutputFormat()) );
                
                WriteFormattedStatusString(settings.iJobID, stTempText, null);

                // The start time is written last and read through the pointer, so dtStart must
                // point to a valid DateTime for the duration of the call.
                StartTime(settings.iJobID, dtStart);
                }
            }

        /// <summary>
        /// Format time elapsed between two DateTimes into a string.
        /// </summary>
        /// <param name="iJobID"></param>
        /// <param name="dtStart">Start time</param>
        /// <param name="dtEnd">Stop Time</param>
        public unsafe void ElapsedTime(int iJobID, System.DateTime* dtStart, System.DateTime* dtEnd)
            {
            string stElapsedTime = "";
            string stTempText;
            // The duration is cut to whole seconds. The line carries the succeeded status, so it
            // is the job's success entry in the status column.
            GetElapsedTimeString( dtStart, dtEnd, ref stElapsedTime );
            stTempText = String.Format("{0} {1}", Strings.GetString("LOG_ENCODEELAPSEDTIME"), stElapsedTime);
            WriteFormattedStatusString(iJobID, stTempText, Strings.GetString("LOG_STATUS_SUCCEEDED") );
            }



        /// <summary>
        /// Write a line break to the log
        /// </summary>
        public void NewLine(int iJobID)
            {
            // Even an empty message produces a full tab-separated entry with job ID and time, not
            // a bare blank line in the file.
            WriteFormattedStatusString(iJobID, "", null );
            }

        /// <summary>
        /// Write info about Input Image to the log
        /// </summary>
        /// <param name="settings">EncodeSettings for this job</param>
        public void InputProperties(ref EncodeSettings settings)
            {
            string APPENDIX_TITLE;
            string stImagePropsAppen;

            if(settings != null)
                {
                // Five spaces indent every detail line under the "input properties" title.
                APPENDIX_TITLE = "     ";
                string stTitle = String.Format("{0}", Strings.GetString("LOG_INPUTPROPERTIES"));
                WriteFormattedStatusString(settings.iJobID, stTitle, null );

                stImagePropsAppen = null;
                // Image properties are filled in only on first use. The text
                // InitializeImageProperties returns through stImagePropsAppen is discarded.
                if(settings.bImagePropsInitialized == false)
                    {
                    stImagePropsAppen = "";
                    Module1.InitializeImageProperties(ref settings, ref stImagePropsAppen);
                    stImagePropsAppen = null;
                    }

                GeoEngineCLR.MDataSource _datasource = settings.EncodeJob.DataSource;
                GeoEngineCLR.MRasterSource _rastersource = settings.EncodeJob.RasterSource;
                // The switch uses the encode operation value minus one, so a value of 1 selects
                // case 0. Values outside 1 to 8 reach the default branch, which leaves only the
                // title line written.
                switch ((int)settings.getEncodeOp()-1)
                    {
                    // In case 0 the image size line is left out when the output is multi-crop.
                    case 0:
                        {
                        InputFileName(settings.iJobID, settings.EncodeJob, APPENDIX_TITLE, false );
                        InputFileType(settings, APPENDIX_TITLE );
                        if(settings.IsMultiCropOutput == false)
                            {
                            InputImageSize(settings, _datasource.Cropping != null, APPENDIX_TITLE );
                            }
                        }
                        break;

                    // Case 1 lists no file name; it reports the tile count as the data source's
                    // NumChildren, followed by the image size.
                    case 1:
                        {
                        InputFileType(settings, APPENDIX_TITLE );
                        NumberOfTiles(settings.iJobID, _datasource.NumChildren, APPENDIX_TITLE );
                        InputImageSize(settings, _datasource.Cropping != null, APPENDIX_TITLE );
                        }
                        break;

                    case 2:
                        {
                        InputFileType(settings, APPENDIX_TITLE );
                        NumberOfTiles(settings.iJobID, _datasource.NumChildren, APPENDIX_TITLE );
                        }
                        break;

                    case 3:
                        {
                        // Case 3 reports one tile fewer than the data source's NumChildren; for
                        // example, 5 children are logged as 4 tiles.
                        InputFileName(settings.iJobID, settings.EncodeJob, APPENDIX_TITLE, false );
                        InputFileType(settings, APPENDIX_TITLE );
                        NumberOfTiles(settings.iJobID, _datasource.NumChildren-1, APPENDIX_TITLE );
                        }
                        break;

                    case 4:
                        {
                        InputFileName(settings.iJobID, settings.EncodeJob, APPENDIX_TITLE, false );
                        InputFileType(settings, APPENDIX_TITLE );
                        InputImageSize(settings, _datasource.Cropping != null, APPENDIX_TITLE );
                        }
                        break;

                    case 5:
                        {
                        InputFileName(settings.iJobID, settings.EncodeJob, APPENDIX_TITLE, false );
                        InputFileType(settings, APPENDIX_TITLE );
                        InputImageSize(settings, _datasource.Cropping != null, APPENDIX_TITLE );
                        }
                        break;

                    case 6:
                        {
                        InputFileName(settings.iJobID, settings.EncodeJob, APPENDIX_TITLE, false );
                        InputFileType(settings, APPENDIX_TITLE );
                        }
                        break;

                    case 7:
                        {
                        InputFileName(settings.iJobID, settings.EncodeJob, APPENDIX_TITLE, false );
                        InputFileType(settings, APPENDIX_TITLE );
                        }
                        break;

                    default:
                        {
                        }
                        break;
                    }
                }
            }

        /// <summary>
        /// Write projection info to the log
        /// </summary>
        /// <param name="settings">EncodeSettings for this job</param>
        public void ReprojectionProperties(ref EncodeSettings settings)
            {
            EncodeSettings _EncodeSettings = settings;
            // Reprojection lines are written only when the data source has a TargetCRS; otherwise
            // the method writes nothing.
            if(_EncodeSettings != null)
                {
                GeoEngineCLR.MDataSource _datasource = _EncodeSettings.EncodeJob.DataSource;
                if(_datasource != null)
                    {
                    // is there reprojection?
                    if(_datasource.TargetCRS is null == false)
                        {
                        String stOrigProj;

                        String stNewProj = _datasource.TargetCRS.ToString();

                        // The original CRS comes from Module1 for mosaic raster and mosaic lidar
                        // sources, and from SourceCRS for every other data source.
                        GeoEngineCLR.MMosaicRasterSource _RasterSource = _datasource as GeoEngineCLR.MMosaicRasterSource;
                        if( _RasterSource != null )
                        {
                            stOrigProj = Module1.GetMosaicRasterCrs(_RasterSource);
                        }
                        else
                        {
                            GeoEngineCLR.MMosaicLidarSource _LidarSource = _datasource as GeoEngineCLR.MMosaicLidarSource;
                            if( _LidarSource != null )
                            {
                                stOrigProj = Module1.GetMosaicLidarCrs(_LidarSource);
                            }
                            else
                            {
                                stOrigProj = _datasource.SourceCRS.ToString();
                            }
                        }

                        // Nothing is written when both CRS strings are empty, or when they match
                        // ignoring case.
                        if( (stOrigProj.Length > 0) || (stNewProj.Length > 0) )
                            {
                            if( String.Compare(stOrigProj, stNewProj, true) != 0 )
                                {
                                // An empty side is shown with the custom CRS text. For example, an
                                // empty original and a non-empty target log "from" as the custom
                                // text and "to" as the target string.
                                if( stOrigProj.Length <= 0 )
                                    {
                                    stOrigProj = Strings.GetString("LOG_CUSTOMCRS");
                                    }

                                if( stNewProj.Length <= 0 )
                                    {
                                    stNewProj = Strings.GetString("LOG_CUSTOMCRS");
                                    }

                                string APPENDIX_TITLE = "     ";

                                string stTitle = String.Format("{0}", Strings.GetString("LOG_REPROJECTIONPROPERTIES"));
                                // A blank entry comes before the title, so the reprojection block
                                // stands apart from the input properties above it.
                                WriteFormattedStatusString(settings.iJobID, "", null );
                                WriteFormattedStatusString(settings.iJobID, stTitle, null );

                                string stTempText = String.Format("{0}{1} {2}", 
                                                                  APPENDIX_TITLE, 
                                                                  Strings.GetString("LOG_REPROJECTFROM"),
                                                                  stOrigProj);
                                WriteFormattedStatusString(settings.iJobID, stTempText, null );

                                stTempText = String.Format("{0}{1} {2}", 
                                                           APPENDIX_TITLE, 
                                                           Strings.GetString("LOG_REPROJECTTO"),
                                                           stNewProj);
                                WriteFormattedStatusString(settings.iJobID, stTempText, null );
                                }
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Write start and elapsed time to log
        /// </summary>
        /// <param name="dtStart">Time when encoding started</param>
        /// <param name="dtEnd">Time when encoding finished</param>
        public unsafe void TimeResults(int iJobID, System.DateTime* dtStart, System.DateTime* dtEnd)
            {
            // Three lines are written in order: start, end, and elapsed time. Only the last
            // carries the succeeded status.
            StartTime(iJobID, dtStart);
            EndTime(iJobID, dtEnd);
            ElapsedTime(iJobID, dtStart, dtEnd);
            }
#pragma warning restore 649, 169, 414

        /// <summary>
        /// Write the heading of a new session log: program, kind of log and start time.
        /// </summary>
        public void SessionLogHeader()
            {
            // The header goes only to the session file, not to the persistent log or the job queue
            // list, and is skipped when the session log is not open.
            if(m_swSessionLog != null)
                {
                try
                    {
                    // The "F" format is the current culture's full date and time pattern, as in
                    // every timestamp this class writes.
                    m_swSessionLog.WriteLine("{0} - {1}", Strings.GetString("APP_NAME"),
                        Strings.GetString(m_eiLogType == LogTypeENUM.Publish ? "LOG_PUBLISHSESSION" : "LOG_ENCODESESSION"));
                    m_swSessionLog.WriteLine("{0} {1}", Strings.GetString("LOG_SESSIONSTARTED"), System.DateTime.Now.ToString("F"));
                    m_swSessionLog.WriteLine();
                    }
                catch(Exception)
                    {
                    }
                }
            }

        /// <summary>
        /// Write the time the job started
        /// </summary>
        public unsafe void StartTime(int iJobID, System.DateTime* dtStart)
            {
            // The time is read through the pointer, which must point to a valid DateTime.
            string stTempText = String.Format("{0} {1}", Strings.GetString("LOG_STARTTIME"), dtStart->ToString("F"));
            WriteFormattedStatusString(iJobID, stTempText, null );
            }

        /// <summary>
        /// Write the time the job ended
        /// </summary>
        public unsafe void EndTime(int iJobID, System.DateTime* dtEnd)
            {
            string stTempText = String.Format("{0} {1}", Strings.GetString("LOG_ENDTIME"), dtEnd->ToString("F"));
            WriteFormattedStatusString(iJobID, stTempText, null );
            }

        /// <summary>
        /// Write info about the output of a finished encode: file, format, size and encoder.
        /// </summary>
        public void OutputProperties(ref EncodeSettings settings)
            {
            if(settings != null)
                {
                string APPENDIX_TITLE = "     ";
                // The title comes first, then the file name, format, size and encoder version,
                // each indented by five spaces.
                WriteFormattedStatusString(settings.iJobID, Strings.GetString("LOG_OUTPUTPROPERTIES"), null );
                OutputFileName(settings.iJobID, settings.getOutputFile(), APPENDIX_TITLE, false );
                OutputFormat(settings.iJobID, settings.getOutputFormat(), APPENDIX_TITLE );
                // The size is read from the output file on disk at the time of the call, so this
                // should run after the file has been written.
                OutputFileSize(settings.iJobID, settings.getOutputFile(), APPENDIX_TITLE );
                EncoderVersion(settings.iJobID, APPENDIX_TITLE );
                }
            }

        /// <summary>
        /// Write log info "Process cancelled by user" condition
        /// </summary>
        /// <param name="iJobID"></param>
        /// <param name="stInput">Input image paths</param>
        public void PublishCancelled(int iJobID, string stInput)
            {
            string stTempText;
            // The input line is written only for a non-empty string. The cancel entry is written
            // even when there is no input path.
            if( stInput != null &&
                stInput.Length > 0)
                {
                stTempText = string.Format("{0} {1}", Strings.GetString("LOG_INPUTFILENAME"), stInput);
                WriteFormattedStatusString(iJobID, stTempText, null );
                }

            DateTime dt = System.DateTime.Now;
            // The embedded CRLFs make this one entry span several lines in the files. The trailing
            // CRLF leaves a blank line after it.
            stTempText = String.Format(
                            "{0}\r\n{1}\r\n", 
                            Strings.GetString("LOG_PUBLISHCANCELEDBYUSER"),
                            dt.ToString("F") );

            WriteFormattedStatusString(iJobID, stTempText, Strings.GetString("LOG_STATUS_CANCELED") );
            }

        /// <summary>
        /// Writes image specs after successful publishing an image to an Express Server
        /// </summary>
        /// <param name="iJobID"></param>
        /// <param name="stInput"></param>
        /// <param name="pProps">settings for Express Server</param>
        public unsafe void PublishToExpressServerSummary(int iJobID, string stInput, TelveLix.ExpressServerParams* pProps)
            {
            // The succeeded status is attached to the input file line, not to the summary lines
            // that follow.
            string stTempText = string.Format("{0} {1}", Strings.GetString("LOG_INPUTFILENAME"), stInput);       
            WriteFormattedStatusString(iJobID, stTempText, Strings.GetString("LOG_STATUS_SUCCEEDED") );

            // ExpressServerOutputProperties returns false only for a null pProps, and then this
            // fixed error text is written in place of the server details.
            if(ExpressServerOutputProperties(iJobID, pProps, stInput, "", false) == false)
                {
                WriteFormattedStatusString(iJobID, "<Error: couldn't write Express Server props>", null );
                }

            DateTime dt = System.DateTime.Now;
            // The trailing CRLF leaves a blank line in the files after the publish time.
            stTempText = String.Format("{0} {1}\r\n", 
                                        Strings.GetString("LOG_PUBLISHTIME"), 
                                        dt.ToString("F") );


            WriteFormattedStatusString(iJobID, stTempText, null );
            }

        /// <summary>
        /// Writes error information after unsuccessful publishing an image to an Express Server
        /// </summary>
        /// <param name="iJobID"></param>
        /// <param name="stInput"></param>
        /// <param name="stError"></param>
        public void PublishToExpressServerErrorSummary(int iJobID, string stInput, string stError)
            {
            string stTempText = string.Format("{0} {1}", Strings.GetString("LOG_INPUTFILENAME"), stInput);
            WriteFormattedStatusString(iJobID, stTempText, null );
          
            // stError must not be null, because Trim would throw after the input line has already
            // been written. Bare LF line breaks are widened to CRLF so the error spans lines in
            // the files.
            string stErrLog = stError.Trim();
            stErrLog = stErrLog.Replace("\n","\r\n");
            WriteFormattedStatusString(iJobID, stErrLog, Strings.GetString("LOG_STATUS_FAILED") );

            DateTime dt = System.DateTime.Now;
            stTempText = String.Format("{0} {1}\r\n", 
                                        Strings.GetString("LOG_PUBLISHING_ERROR"), 
                                        dt.ToString("F") );

            WriteFormattedStatusString(iJobID, stTempText, null );
	        }

        /// <summary>
        /// Write log info "Job Queued" status
        /// </summary>
        public void JobQueued(int iJobID, string jobname)
            {
            DateTime dt = System.DateTime.Now;
            // The resource text is used as the format string, so the job name fills any {0}
            // placeholder it contains. The timestamp goes on a second line.
            String stTempText = string.Format(Strings.GetString("LOG_JOBQUEUED"), jobname);
            stTempText += "\r\n" + dt.ToString("F");

            WriteFormattedStatusString(iJobID, stTempText, null );
            }
        
        /// <summary>
        /// Write log info "Process cancelled by user" condition
        /// </summary>
        public void ProcessCancelled(int iJobID, string jobname)
            {
            DateTime dt = System.DateTime.Now;
            // Same layout as JobQueued, but the entry carries the canceled status.
            String stTempText = string.Format(Strings.GetString("LOG_PROCESSCANCELEDBYUSER"), jobname);
            stTempText += "\r\n" + dt.ToString("F");

            WriteFormattedStatusString(iJobID, stTempText, Strings.GetString("LOG_STATUS_CANCELED") );
            }

        /// <summary>
        /// Write an error message with "failed" status to the log
        /// </summary>
        public void ErrorMessage(int iJobID, string stError)
            {
            // Formatting through "{0}" turns a null message into an empty one instead of passing
            // null to the writer.
            string stTempText = string.Format("{0}", stError);
            WriteFormattedStatusString(iJobID, stTempText, Strings.GetString("LOG_STATUS_FAILED") );
            }

        /// <summary>
        /// Write a generic message to the log
        /// </summary>
        public void GenericMessage(int iJobID, string stMsg)
            {
            // As in ErrorMessage, a null message becomes empty. This entry has no status.
            string stTempText = string.Format("{0}", stMsg);
            WriteFormattedStatusString(iJobID, stTempText, null );
            }

        /// <summary>
        /// Process did not succeed.
        /// </summary>
        public void ErrorEncountered(int iJobID)
            {
            DateTime dt = System.DateTime.Now;
            // The error text and the current time form one two-line entry with the failed status.
            String stText = string.Format("{0}\r\n{1}", Strings.GetString("LOG_ERROROCCURRED"), dt.ToString("F"));
            WriteFormattedStatusString(iJobID, stText, Strings.GetString("LOG_STATUS_FAILED") );
            }

        /// <summary>
        /// Process did not succeed.
        /// </summary>
        public void FileNotEncoded(int iJobID)
            {
            DateTime dt = System.DateTime.Now;
            String stText = string.Format("{0}\r\n{1}", Strings.GetString("LOG_FILENOTENCODED"), dt.ToString("F") );
            WriteFormattedStatusString(iJobID, stText, Strings.GetString("LOG_STATUS_FAILED") );
            }

        /// <summary>
        /// ECM Output Server encoding was incomplete
        /// </summary>
        public void FileNotEncodedECM(int iJobID, string stName)
            {
            DateTime dt = System.DateTime.Now;
            // The name fills the {0} placeholder of the resource text, and then the timestamp is
            // added on a second line.
            string stText = string.Format(Strings.GetString("LOG_FILENOTENCODED_ECM"), stName);
            stText = string.Format("{0}\r\n{1}", stText, dt.ToString("F") );
            WriteFormattedStatusString(iJobID, stText, Strings.GetString("LOG_STATUS_FAILED") );
            }

        /// <summary>
        /// Format seconds into a string for display in the log
        /// </summary>
        /// <param name="lNumSeconds">Time in seconds</param>
        /// <returns>"x hours y minutes z seconds"</returns>
        public static void GetElapsedTimeString( int lNumSeconds, ref string stTime )
            {
            // The seconds are split by integer division. For example, 3725 gives 1 hour, (3725 -
            // 3600) / 60 = 2 minutes, and 3725 - 3600 - 120 = 5 seconds.
            int iHours = lNumSeconds / 3600;
            int iMinutes = ((lNumSeconds) - iHours * 3600 ) / 60;
            int iSeconds =  (lNumSeconds) - (iHours*3600) - (iMinutes * 60);

            string stHours = Strings.GetString("LOG_HOURS");
            string stMinutes = Strings.GetString("LOG_MINUTES");
            string stSeconds = Strings.GetString("LOG_SECONDS");

            // A singular label is used only for exactly 1; 0 and larger values keep the plural
            // label.
            if(iHours == 1)
                {
                stHours = Strings.GetString("LOG_HOUR");
                }

            if(iMinutes == 1)
                {
                stMinutes = Strings.GetString("LOG_MINUTE");
                }
            
            if(iSeconds == 1)
                {
                stSeconds = Strings.GetString("LOG_SECOND");
                }

            string stFormat;
            // The largest non-zero unit decides how much is shown, but smaller zero units are
            // still printed. For example, 3600 gives "1 hour, 0 minutes, 0 seconds", 65 gives "1
            // minute, 5 seconds", and 5 gives "5 seconds".
            if(iHours > 0)
                {
                stFormat = "{0} {1}, {2} {3}, {4} {5}";
                }
            else if(iMinutes > 0)
                {
                stFormat = "{2} {3}, {4} {5}";
                }
            else 
                {
                stFormat = "{4} {5}";
                }
            
            // All six values are always passed. String.Format ignores the arguments the chosen
            // format does not refer to.
            stTime = String.Format(stFormat, 
                                   iHours, stHours, 
                                   iMinutes, stMinutes,                       
                                   iSeconds, stSeconds ); 
            }

        /// <summary>
        /// Format seconds into a string for display in the log
        /// </summary>
        /// <param name="dtStart">time job started</param>
        /// <param name="dtEnd">time job stopped</param>
        public static unsafe void GetElapsedTimeString( System.DateTime* dtStart, 
                                                        System.DateTime* dtEnd, ref string stTime )
            {
            // The cast drops fractional seconds. For example, a span of 90.9 seconds becomes 90
            // and reads "1 minute, 30 seconds".
            TimeSpan span = (*dtEnd - *dtStart);
            GetElapsedTimeString((int)span.TotalSeconds, ref stTime);    
            }

#region INTERNAL METHODS
        /// <summary>
        /// Opens the session log, closing it first if open
        /// </summary>
        /// <param name="stSessionLog"></param>
        /// <returns></returns>
        private bool OpenSessionLog( string stSessionLog )
            {
            // close running session if possible
            if( m_swSessionLog != null || m_fsSessionLog != null )
                {
                // If only one of the writer and the stream is set, the call on the null one
                // throws; the exception is caught, an error is shown, and the open is abandoned.
                try 
                    {
                    m_swSessionLog.Close();
                    m_fsSessionLog.Close();
                    m_swSessionLog.Dispose();
                    m_fsSessionLog.Dispose();
                    }
                catch(Exception xcp)
                    {
                    Globals.ShowErrorMessage( string.Format("{0}\n{1}", 
                                                            Strings.GetString("ERROR_OPENINGSESSIONLOG"),
                                                            xcp.Message ) );
                    return false;
                    }
                }


            // open new session log
            try
                {
                // FileMode.Append creates a missing file and is valid only with FileAccess.Write.
                // FileShare.ReadWrite lets other handles read or write the file while it is open
                // here.
                m_fsSessionLog = new FileStream(
                                                stSessionLog,
                                                FileMode.Append,
                                                FileAccess.Write,
                                                FileShare.ReadWrite);

                m_swSessionLog = new StreamWriter(m_fsSessionLog);
                // AutoFlush pushes every WriteLine to the file at once, so the file stays current
                // even if the process ends without CloseLogs.
                m_swSessionLog.AutoFlush = true;
                }
            catch(Exception xcp)
                {
                Globals.ShowErrorMessage( string.Format("{0}\n{1}", 
                                                        Strings.GetString("ERROR_OPENINGSESSIONLOG"),
                                                       xcp.Message ) );
                return false;
                }

            // The path is stored only after both objects exist, so a failed open keeps the
            // previous path.
            m_stSessionLogFile = string.Copy(stSessionLog);
            return true;
            }

        /// <summary>
        /// Opens persistent log, closing first if it is already open
        /// </summary>
        /// <param name="stPersistentLog"></param>
        /// <returns></returns>
        private bool OpenPersistentLog( string stPersistentLog )
            {
            // close running session if possible
            if( m_swPersistentLog != null || m_fsPersistentLog != null )
                {
                // This works as OpenSessionLog does: a half-set pair throws, the error is shown,
                // and false is returned.
                try 
                    {
                    m_swPersistentLog.Close();
                    m_fsPersistentLog.Close();

                    m_swPersistentLog.Dispose();
                    m_fsPersistentLog.Dispose();
                    }
                catch(Exception xcp)
                    {
                    Globals.ShowErrorMessage( string.Format("{0}\n{1}", 
                                                            Strings.GetString("ERROR_OPENINGPERSISTENTLOG"),
                                                            xcp.Message ) );
                    return false;
                    }
                }

           
            // OPEN AND CREATE File
            try
                {
                bool bExists = File.Exists(stPersistentLog);

                // The persistent file is opened the same way as the session file and is never
                // emptied by this class.
                m_fsPersistentLog = new FileStream(
                                                stPersistentLog,
                                                FileMode.Append,
                                                FileAccess.Write,
                                                FileShare.ReadWrite);

                m_swPersistentLog = new StreamWriter(m_fsPersistentLog);
                m_swPersistentLog.AutoFlush = true;
                }
            catch(Exception xcp)
                {
                Globals.ShowErrorMessage( string.Format("{0}\n{1}", 
                                                        Strings.GetString("ERROR_OPENINGPERSISTENTLOG"),
                                                        xcp.Message ) );
                return false;
                }

            // As with the session log, the stored path changes only after a successful open.
            m_stPersistentLogFile = string.Copy(stPersistentLog);
             
            return true;
            }

        /// <summary>
        /// Write input file name or file names to log
        /// </summary>
        /// <param name="job"></param>
        /// <param name="stIndent">Whitespace to prepend before each line of text</param>
        /// <param name="bHyperlink">Show the file name with a "file://" prefix so it can be linked</param>
        private void InputFileName(int iJobID, GeoEngineCLR.MEncodeJob job, string stIndent, bool bHyperlink )
            {
            // A null job writes nothing.
            if(job != null)
                {
                string stName, stTempText;
                string[] arrColor = null; 
                string[] arrCMYK = null;

                // The template is chosen once here and reused for each band line, or for the
                // single file line.
                if(bHyperlink)
                    {
                    stTempText = "{0}{1} file://{2}";
                    }
                else
                    {
                    stTempText = "{0}{1} {2}";
                    }

                GeoEngineCLR.MDataSource _datasource = job.DataSource;
                GeoEngineCLR.MColorCompositeRasterSource monoCmpRasterSrc = _datasource as GeoEngineCLR.MColorCompositeRasterSource;
                // A colour composite source lists one line per band source; any other data source
                // writes a single input file line.
                if(monoCmpRasterSrc != null)
                    {
                    if (monoCmpRasterSrc.ColorSpace == ColorSpaceENUM.RGB) //RGB color space
                    {
                        arrColor = new string[]
                            {
                                Strings.GetString("LOG_INPUTREDBAND"),
                                Strings.GetString("LOG_INPUTGREENBAND"),
                                Strings.GetString("LOG_INPUTBLUEBAND")
                            };
                    }
                    else if (monoCmpRasterSrc.ColorSpace == ColorSpaceENUM.CMYK) //CMYK color space
                    {
                        arrCMYK = new string[]
                            {
                                Strings.GetString("LOG_INPUTCYANBAND"),
                                Strings.GetString("LOG_INPUTMAGENTABAND"),
                                Strings.GetString("LOG_INPUTYELLOWBAND"),
                                Strings.GetString("LOG_INPUTBLACBAND")
                            };
                    }

                    // Bands beyond the label array get a numbered generic label. For example, an
                    // RGB composite with four sources labels the fourth "band 4", counting from
                    // one. Any colour space other than RGB or CMYK uses numbered labels
                    // throughout.
                    for (int i = 0; i < monoCmpRasterSrc.Sources.Count; i++)
                        {
                        if (arrColor != null &&
                            i < arrColor.Length)
                            {
                            stName = arrColor[i];
                            }
                        else if (arrCMYK != null &&
                            i < arrCMYK.Length)
                            {
                            stName = arrCMYK[i];
                            }
                        else 
                            {
                            stName = string.Format("{0} {1}", Strings.GetString("LOG_INPUTBAND"), i + 1);
                            }

                        string stSrcName;                  
                      
                        // An empty raster source has no path, so the band is shown with the NONE
                        // text instead of being looked up.
                        if (monoCmpRasterSrc.Sources[i] is GeoEngineCLR.MEmptyRasterSource)
                        {
                            stSrcName = Strings.GetString("NONE");
                        }
                        else
                        {
                            stSrcName = Module1.GetSourcePath(monoCmpRasterSrc.Sources[i]);
                        }
                        string stText = string.Format(stTempText, stIndent, stName, stSrcName);
                        WriteFormattedStatusString(iJobID, stText, null );
                    }
                    }
                else
                    {
                    // The template variable is overwritten with the finished line; that is safe
                    // because this branch writes only once.
                    string stFilename = Module1.GetSourcePath(_datasource);
                    stTempText = string.Format(stTempText, stIndent, Strings.GetString("LOG_INPUTFILENAME"), stFilename);
                    WriteFormattedStatusString(iJobID, stTempText, null );
                    }
                }
            }


        /// <summary>
        /// Write input file type to log
        /// </summary>
        /// <param name="settings">EncodeSettings for this job</param>
        /// <param name="stIndent">Whitespace to prepend before each line of text</param>
        private void InputFileType( EncodeSettings settings, string stIndent )
            {
            if(settings != null)
                {
                // The type text comes from the encode job's FileTypeString.
                string stTempText = string.Format( "{0}{1} {2}", 
                                                    stIndent, 
                                                    Strings.GetString("LOG_INPUTFILETYPE"),
                                                    settings.EncodeJob.FileTypeString() );

                WriteFormattedStatusString(settings.iJobID, stTempText, null );
                }
            }

        /// <summary>
        /// Write input file size and type to log
        /// </summary>
        /// <param name="dSize">File size, in bytes</param>
        /// <param name="stLabel">Text label eg "Input file size:" or "Input image size:"</param>
        /// <param name="stIndent">Text indent eg "-   "</param>
        private void FileSize(int iJobID, double dSize, string stLabel, string stIndent)
            {
            // Sizes up to and including 1048576 bytes are shown in KB, larger ones in MB, always
            // with the exact byte count. For example, 1536 gives "1.5 KB (1536 bytes)", 3145728
            // gives "3.0 MB (3145728 bytes)", and 512 gives "0.5 KB".
            string stUnit = "KB";
            double dUnitConv = (double)(1024);
            if(dSize > (1048576.0f))
                {
                stUnit = "MB";
                dUnitConv = (double)(1048576);
                }

            // The decimal separator in F1 follows the current culture, because String.Format is
            // called without a format provider.
            string stTempText = string.Format("{0}{1} {2:F1} {3} ({4:F0} {5})",
                                               stIndent,
                                               stLabel,
                                               dSize/dUnitConv,
                                               stUnit,
                                               dSize,
                                               Strings.GetString("BYTES") );
            WriteFormattedStatusString(iJobID, stTempText, null );
            }
     
        /// <summary>
        /// Write georeference status to log
        /// </summary>
        /// <param name="bHasGeoData">Does image have NeoData?</param>
        /// <param name="stIndent">Text indent eg "-   "</param>
        private void Georeferenced(int iJobID, bool bHasGeoData, string stIndent)
            {
            string stText;
            if(bHasGeoData)
                {
                // Only the final YES or NO text differs between the two branches.
                stText = string.Format("{0}{1} {2}", stIndent, Strings.GetString("LOG_GEOREFERENCED"), Strings.GetString("YES"));
                }
            else
                {
                stText = string.Format("{0}{1} {2}", stIndent, Strings.GetString("LOG_GEOREFERENCED"), Strings.GetString("NO"));
                }
            WriteFormattedStatusString(iJobID, stText, null );
            }

        /// <summary>
        /// Write the uncompressed size of the input image, or of its cropped part
        /// </summary>
        /// <param name="settings">EncodeSettings for this job</param>
        /// <param name="bCropped">Is the input cropped?</param>
        /// <param name="stIndent">Text indent eg "-   "</param>
        private void InputImageSize(EncodeSettings settings, bool bCropped, string stIndent)
            {
            // The starting figure is the whole image's colour-space-adjusted size, which is
            // reported unchanged when the input is not cropped.
            double dSize = settings.GetColorSpaceAdjustedImageSize();
            GeoEngineCLR.MRasterSource _rastersource = settings.EncodeJob.RasterSource;
            if(bCropped && _rastersource != null)
                {
                // The cropped part keeps the bands and samples of the whole image.
                using(GeoEngineCLR.MImageProps whole = _rastersource.OutputImagePropsWithoutCropping)
                using(GeoEngineCLR.MImageProps part = _rastersource.OutputImageProps)
                    {
                    // Zero or missing dimensions skip the scaling, and the full-image size is then
                    // logged under the cropped label.
                    if(whole != null && part != null && whole.Width > 0 && whole.Height > 0)
                        {
                        // The size is scaled by the share of the area that is kept. For example,
                        // 2400000 with a 500x400 crop of a 1000x800 image gives 2400000 * 500 /
                        // 1000 * 400 / 800 = 600000. dSize is a double, so every step is floating
                        // point.
                        dSize = dSize * part.Width / whole.Width * part.Height / whole.Height;
                        }
                    }
                }
            // The label follows bCropped alone, whether or not the scaling above was applied.
            FileSize(settings.iJobID, dSize, Strings.GetString(bCropped ? "LOG_CROPPEDIMAGESIZE" : "LOG_INPUTIMAGESIZE"), stIndent);
            }

        /// <summary>
        /// Write where a published image went: server, catalog and its name on the server
        /// </summary>
        /// <param name="pProps">settings for Express Server</param>
        /// <param name="stInput">Published file</param>
        /// <param name="stIndent">Text indent eg "-   "</param>
        /// <param name="bHyperlink">Show the name with a "file://" prefix</param>
        /// <returns>false when there are no settings</returns>
        private unsafe bool ExpressServerOutputProperties(int iJobID, TelveLix.ExpressServerParams* pProps, string stInput, string stIndent, bool bHyperlink)
            {
            // A null pointer writes nothing and returns false, which makes the caller write its
            // error line.
            if(pProps == null)
                {
                return false;
                }
            NativeEngine.ExpressServerParamsState props = pProps->getParams();
            WriteFormattedStatusString(iJobID, string.Format("{0}{1} {2}", stIndent, Strings.GetString("LOG_EXPRESSSERVER"), props.Server), null );
            WriteFormattedStatusString(iJobID, string.Format("{0}{1} {2}", stIndent, Strings.GetString("LOG_EXPRESSSERVERCATALOG"), props.Catalog), null );
            // Slashes are trimmed from the folder before joining. For example, folder
            // "/maps/city/" and input "img.tif" give "maps/city/img.tif", and an empty folder
            // gives just "img.tif".
            string stFolder = props.Folder.Trim('/');
            string stName = Path.GetFileName(stInput);
            OutputFileName(iJobID, (stFolder.Length > 0) ? stFolder + "/" + stName : stName, stIndent, bHyperlink );
            return true;
            }

        /// <summary>
        /// Write number of tiles in input image
        /// </summary>
        /// <param name="iNumTiles">Number of tiles that make up the input image</param>
        /// <param name="stIndent">Text indent eg "-   "</param>
        private void NumberOfTiles(int iJobID, int iNumTiles, string stIndent )
            {
            string stTempText = string.Format("{0}{1} {2}", 
                                              stIndent, 
                                              Strings.GetString("LOG_NUMBEROFTILES"),
                                              iNumTiles );

            WriteFormattedStatusString(iJobID, stTempText, null );
            }

        /// <summary>
        /// Write output file name to log
        /// </summary>
        /// <param name="stName">File name to write</param>
        /// <param name="stIndent">Text indent eg "-   "</param>
        /// <param name="bHyperlink">Show the file name with a "file://" prefix so it can be linked</param>
        private void OutputFileName(int iJobID, string stName, string stIndent, bool bHyperlink )
            {           
            string stTempText;
            if(bHyperlink == true)
                {
                stTempText = String.Format("{0}{1} file://{2}", 
                                    stIndent, 
                                    Strings.GetString("LOG_OUTPUTFILENAME"), 
                                    stName);
                }
            else
                {
                stTempText = String.Format("{0}{1} {2}", 
                                    stIndent, 
                                    Strings.GetString("LOG_OUTPUTFILENAME"), 
                                    stName);
                }
            WriteFormattedStatusString(iJobID, stTempText, null );
            }


        /// <summary>
        /// Write base output file name to log
        /// </summary>
        /// <param name="stName">File name to write</param>
        /// <param name="stIndent">Text indent eg "-   "</param>
        private void OutputBaseFileName(int iJobID, string stName, string stIndent )
            {           
            string stTempText;
            stTempText = String.Format("{0}{1} {2}", 
                                        stIndent, 
                                        Strings.GetString("LOG_BASEOUTPUTFILENAME"), 
                                        stName);

            WriteFormattedStatusString(iJobID, stTempText, null );
            }

        /// <summary>
        /// File size of Encoded image using size of input to compute expected size.
        /// </summary>
        /// <param name="iSize"></param>
        /// <param name="stIndent"></param>
        private void OutputFileSize(int iJobID, long iSize, string stIndent)
            {
            // The long is widened to double so the shared FileSize formatting can be used.
            FileSize(iJobID, iSize, Strings.GetString("LOG_OUTPUTFILESIZE"), stIndent);
            }

        /// <summary>
        /// File size of encoded image using actual size of Encoded image.
        /// </summary>
        /// <param name="stFile"></param>
        /// <param name="stIndent"></param>
        private void OutputFileSize(int iJobID, string stFile, string stIndent)
            {
            // The size is read from the file on disk through Module1.GetFileSize at the time of
            // the call.
            double fSize = Module1.GetFileSize(stFile);
            FileSize(iJobID, fSize, Strings.GetString("LOG_OUTPUTFILESIZE"), stIndent);
            }

        /// <summary>
        /// Output format eg "Enhanced Compression Wavelet"
        /// </summary>
        /// <param name="eiFormat">Format ENUM</param>
        /// <param name="stIndent">Text indent eg "-   "</param>
        private void OutputFormat(int iJobID, TelveLix.EncodeProps.OutputFormatENUM eiFormat, string stIndent )
            {
            string stOutputFormat = Module1.GetOutputFormatDisplayName(eiFormat);
            // No line is written when the format has no display name.
            if( stOutputFormat != null &&
                stOutputFormat.Length > 0 )
                {
                string stTempText = string.Format("{0}{1} {2}", 
                                                  stIndent, 
                                                  Strings.GetString("LOG_OUTPUTFORMAT"),
                                                  stOutputFormat );

                WriteFormattedStatusString(iJobID, stTempText, null );
                }
            }

        /// <summary>
        /// Write GEEXP version number to log
        /// </summary>
        /// <param name="stIndent">Text indent eg "-   "</param>
        private void EncoderVersion(int iJobID, string stIndent )
            {
            string stTempText;
            // The version is this fixed text in the code; nothing is read from the assembly or the
            // engine.
            string stNumber = "10.0.0.5011";
            stTempText = string.Format("{0}{1} {2}", stIndent, Strings.GetString("LOG_ENCODERVERSION"), stNumber );
            WriteFormattedStatusString(iJobID, stTempText, null );
            }

        /// <summary>
        /// Write output file names to log
        /// </summary>
        /// <param name="arrOutputFiles">Output files to list</param>
        /// <param name="stHeader">The output file headings (i.e. "Input file" and "GeoExpress file")</param>
        private void WriteOutputFiles(int iJobID, System.Collections.Generic.List< System.Tuple<string, long> > arrOutputFiles, string stHeader )
            {
            // A null or empty list writes nothing, not even the header.
            if(arrOutputFiles != null &&
                arrOutputFiles.Count > 0)
                {
                WriteFormattedStatusString(iJobID, "", null );
                WriteFormattedStatusString(iJobID, stHeader, null );

                int i, iListCount;
                iListCount = arrOutputFiles.Count;

                for( i = 0; i < iListCount; i++ )
                    {
                    // Only the file name in Item1 is written; the number in Item2 is not logged.
                    // Null or empty names are skipped.
                    string stFilename = arrOutputFiles[(int)i].Item1;
                    if(stFilename != null &&
                        stFilename.Length > 0)
                        {
                        WriteFormattedStatusString(iJobID, stFilename, null );
                        }
                    }
                }

            return;
            }

        /// <summary>
        /// Write formatted log entry to log panel and file.
        /// </summary>
        /// <param name="stMsg">Message that appears in log</param>
        /// <param name="stStatus">Status to appear in status column</param>
        private void WriteLineToOutputPane( int iJobID, string stMsg, string stStatus )
            {
            try
                {
                // When called off Form1's thread, the call is queued to run again there and
                // returns at once. The file writes and the list update therefore all run on one
                // thread in the order they were queued, and the caller does not wait for them.
                if(Globals.Form1RequiresInvoke())
                    {
                    WriteLineToOutputPaneCallback writeLineToOutputPaneCallback = WriteLineToOutputPane;
                    Globals.GetForm1().BeginInvoke( writeLineToOutputPaneCallback, iJobID, stMsg, stStatus );
                    return;
                    }

                // A null status becomes empty, so every entry has the same four fields.
                if(string.IsNullOrEmpty(stStatus))
                    {
                    stStatus = "";
                    }

                DateTime dtCurr = System.DateTime.Now;
                // Each entry has the form job ID, time, message and status separated by tabs. The
                // time uses DateTime's default current-culture text, and a message with line
                // breaks spans several file lines.
                string stTempText = string.Format("{0}\t{1}\t{2}\t{3}", iJobID, dtCurr, stMsg, stStatus);
                
                // The same text goes to both files, and a file whose writer is null is skipped.
                if( m_swSessionLog != null )
                    {
                    m_swSessionLog.WriteLine(stTempText);
                    }

                if( m_swPersistentLog != null )
                    {
                    m_swPersistentLog.WriteLine(stTempText);
                    }

                // The list entry gets the same time as the file line, so both records agree.
                gxcommon_wpf.LogEntry logEntry = new gxcommon_wpf.LogEntry();
                logEntry.JobID = iJobID;
                logEntry.Message =  stMsg;
                logEntry.Time = dtCurr;
                logEntry.Status = stStatus;
                // Any exception in the writes or the list update is caught below, so a failed line
                // is dropped silently.
                Globals.JOBQUEUE.LogEntries.Add(logEntry);
                }
            catch(Exception )
                {
                }
            }

        /// <summary>
        /// Write a message to the log
        /// </summary>
        /// <param name="stMsg">Message that appears in log</param>
        private void WriteFormattedString(int iJobID, string stMsg )
            {
            WriteFormattedStatusString(iJobID, stMsg, null);
            }

        /// <summary>
        /// Write a message with its status to the log
        /// </summary>
        /// <param name="stMsg">Message that appears in log</param>
        /// <param name="stStatus">Status to appear in status column</param>
        private void WriteFormattedStatusString( int iJobID, string stMsg, string stStatus )
            {
            // This is the single entry point for every report method; it adds a second catch
            // around the pane writer.
            try
                {
                WriteLineToOutputPane( iJobID, stMsg, stStatus );
                }
            catch(Exception)
                {
                }
            }
        #endregion

        #region IDisposable pattern

        protected virtual void Dispose(bool disposing)
        {
            // Only an explicit Dispose closes the logs; a call with disposing set to false does
            // nothing.
            if (disposing)
                CleanUp();
        }

        // Call Dispose in the Dispose() call or from a using block - i.e. using(var x = new X(){}) { }
        public void Dispose()
        {
            // GC.SuppressFinalize keeps the runtime from finalizing the object after the logs have
            // been closed here.
            Dispose(true);          
            GC.SuppressFinalize(this); // Skip call to destructor
        }
        #endregion
    }
}
