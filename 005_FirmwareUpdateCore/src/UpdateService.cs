/*
 * Runs a firmware update on a device and reports progress and status through events. StartUpdate
 * builds a chain of tasks: read the file, upload it (by FTP when it starts with 'P','K', otherwise
 * as base64 chunks over RTP), send the burn command, then poll the device status every 8 seconds
 * until it finishes, times out or is stopped, and for two old package versions write the device
 * type back. StartUpdateModbusRs485 instead writes the file as Modbus file records over a serial
 * port and polls a register for progress. Device connects and disconnects in StartUpdate go
 * through one static lock, and the doStop flag set by StopUploadTask is read by the upload loop
 * and the polling rounds.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using System.Linq;

using System.Reflection;
using System.Timers;


using System.IO.Ports;
using System.Xml.Linq;


using log4net;


using ComDLL;
using ComDLL.Device;
using ComDLL.ConnectionSettings;



namespace FirmwareUpdateCore
{
    /// <summary>
    /// Both update methods return at once with a task, and the caller follows progress through
    /// UpdateProgressChanged and UpdateStatusChanged.
    /// </summary>
    public class UpdateService
    {
        /// <summary>
        /// Final outcome of an update. Successful is set false on any failed step, and Canceled is
        /// set only when StopUploadTask ended the polling.
        /// </summary>
        public class taskPerformUpdateResult
        {
            public string ErrorCodeText;
            public string FinishedStateText;
            public string FinishedStateTextDetail;
            public bool Successful;
            public bool Canceled;
        }



        /// <summary>
        /// Polling state for StartUpdate. One object is made when the burn command is sent and is
        /// passed on as obj.Result through every polling round, so changes made in one round are
        /// seen in the next.
        /// </summary>
        internal class taskPerformUpdateResultGetStatus : taskPerformUpdateResult
        {
            /// <summary>
            /// Starts true. Setting it false makes the next restart step end polling and complete
            /// the result.
            /// </summary>
            public bool GetStateContinue = true;
            public string OldDeviceType;

            public string OldFirmwarePackage;

            /// <summary>
            /// Highest progress the device has reported so far, so the shown progress never goes
            /// back.
            /// </summary>
            public int prog;
            /// <summary>
            /// Set once when polling starts. The timeout is measured from this value.
            /// </summary>
            public DateTime startGetStatus;
        }


        protected static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Static, so connects and disconnects made by StartUpdate are serialized across all
        /// UpdateService instances.
        /// </summary>
        static Object comConnectMutex = new Object();

        /// <summary>
        /// Needs both UpdateProgressChanged and UpdateStatusChanged set, or ArgumentNullException
        /// is thrown before any work starts. The returned task gives Successful only when the
        /// upload, the burn start and the final device state "done" all succeed.
        /// </summary>
        public Task<taskPerformUpdateResult> StartUpdate()
        {
            // Captured by the FTP progress callback and by the later progress reset, so both use
            // the value after any FTP callbacks have run.
            int startingProgressbarValue = 0;

            byte[] fileContents = null;

            //Asynchronously upload (copy) new device software to device using FTP copy
            string remoteDir = "ffs:"; //local flash
            // Written by the upload step and read by the burn command, so it must hold the name
            // the device stored the file under.
            string filenameWithoutPath = "";


            ValidateEventHandlers();
            // If the read throws, this task faults but the continuation below still runs, finds
            // fileContents null and reports false.
            Task taskFTPFile = Task.Factory.StartNew(() =>
            {
                fileContents = System.IO.File.ReadAllBytes(this.Filename);
            });

            // Completed by the upload step. The burn and polling steps both branch on its bool.
            var taskUpload = new TaskCompletionSource<bool>();

            taskFTPFile.ContinueWith(
            (oldTask) =>
            {
                bool retval = true;
                // Fewer than two bytes can't be checked for the 'P','K' marker, so the upload is
                // refused.
                if (fileContents == null || fileContents.Length < 2)
                {
                    taskUpload.SetResult(false);
                    return;
                }

                //Check for FTP format upgrade used by new bootloader...
                if (fileContents[0] == 'P' && fileContents[1] == 'K')
                {
                    // FTP needs the IP address, and only Ethernet settings carry one. Any other
                    // connection type fails here.
                    EthernetConnectionSettings ethConnectionSettings = ConnectionSettings as EthernetConnectionSettings;
                    if (ethConnectionSettings == null)
                    {
                        this.UpdateStatus = new UpdateInfo() { UpdateStep = UpdateStep.Failed, Exception = new Exception("FTP not available on this connection.") };
                        taskUpload.SetResult(false);
                        return;
                    }

                    //The FTP file needs to be an .rfwp file for the BL to know what to do with it...
                    filenameWithoutPath = Path.GetFileNameWithoutExtension(this.Filename) + ".rfwp";

                    //Asynchronously upload file using FTP protocol
                    var taskFTP = FTP.BeginFtpUpload(ethConnectionSettings.IpAddress, Filename, filenameWithoutPath, fileContents, 
                        () => {
                            //Update Progress
                            startingProgressbarValue += 10;
                            // Each FTP callback adds 10. For example, three callbacks report 10,
                            // 20 and 30.
                            this.UpdateProgress = startingProgressbarValue;                            
                        });
                    Task.WaitAny(taskFTP);  //We are not really asynchronous but from above it doesn't matter.
                    // The FTP path keeps "ffs:", so the burn command reads the .rfwp file from
                    // flash.
                    remoteDir = "ffs:";
                    if(taskFTP.IsFaulted)
                    {
                        this.UpdateStatus = new UpdateInfo() { UpdateStep = UpdateStep.Failed, Exception = taskFTP.Exception };
                        taskUpload.SetResult(false);
                        return;
                    }

                    taskUpload.SetResult(taskFTP.Result);
                    return;
                }

                int result = 0;

                try
                {
                    int startOfSoftwareProgressbarValue = startingProgressbarValue;
                    int temppercent = startOfSoftwareProgressbarValue;

                    // Each step of the chain creates and connects its own device object rather
                    // than sharing one.
                    IDevice device = this.deviceFactory.CreateDevice(this.ConnectionSettings);
                    lock (comConnectMutex)
                    {
                        device.Connect();
                    }

                    filenameWithoutPath = Path.GetFileName(Filename);
                    //Device refuses 'magic files' (aka cramfs file), so just embed the filename in the packet to be transmitted
                    byte[] headerFileName = Encoding.ASCII.GetBytes(filenameWithoutPath);
                    // Layout: the ASCII file name, one zero byte, then the file bytes. For
                    // "fw.bin" (6 bytes) and a 1000-byte file this gives 1007 bytes, with the file
                    // starting at index 7.
                    byte[] totalContents = new byte[headerFileName.Length + 1 + fileContents.Length];
                    Array.Copy(headerFileName, totalContents, headerFileName.Length);
                    totalContents[headerFileName.Length] = 0; // EOS
                    Array.Copy(fileContents, 0, totalContents, headerFileName.Length + 1, fileContents.Length);

                    // 32 KiB of raw bytes per call. Base64 makes the text sent about a third
                    // larger.
                    int chunkSize = 32 * 1024;

                    int copyPosition = 0;

                    while (copyPosition < totalContents.Length)
                    {
                        // Stop is checked before each chunk, and the upload ends with false at a
                        // chunk boundary.
                        if (doStop)
                        {
                            retval = false;
                            taskUpload.SetResult(retval);
                            return;
                        }

                        int dataToCopy = chunkSize;
                        // The last chunk is cut to the bytes that remain.
                        if (copyPosition + chunkSize > totalContents.Length)
                            dataToCopy = (totalContents.Length - copyPosition);

                        String chunkDataString = Convert.ToBase64String(totalContents, copyPosition, dataToCopy);

                        try
                        {
                            // The device replies with the byte count it holds so far. It must
                            // equal offset plus chunk length, otherwise bytes were lost. A reply
                            // smaller than the chunk just sent is taken as an error code and
                            // thrown as the message.
                            result = device.ProtocolManager.RtpProtocol.CallSpecialFunction<int>("DORBETEC.Update_UploadFirmwarePackage {0},{1},<{2}>", copyPosition, totalContents.Length, chunkDataString);
                        }
                        catch (Exception ex)
                        {
                            // On this reply the same copyPosition is sent again after a pause,
                            // with a smaller chunk and a new connection.
                            if (ex.Message.Contains("Syntax Error"))  //Probably being processed by device
                            {
                                //Wait and retry...
                                this.UpdateStatus = new UpdateInfo() { UpdateStep = UpdateStep.DeviceInitializing };
                                Thread.Sleep(1000);

                                // chunkSize / 2 will be chunkSize while chunkSize >= 512 && but if chunkSize >= 256 - but < 512 we'll got 128 -> make it 200
                                if (chunkSize > 256)  
                                {
                                    // Starting at 32768 the sizes go 16384, 8192 and so on down to
                                    // 256, after which 256 is kept.
                                    chunkSize = chunkSize / 2;
                                    if (chunkSize < 200)
                                        chunkSize = 200;
                                }

                                lock (comConnectMutex)
                                {
                                    device.Disconnect();
                                }
                                // The new device object replaces the old one for all later chunks.
                                device = deviceFactory.CreateDevice(ConnectionSettings);
                                lock (comConnectMutex)
                                {
                                    device.Connect();
                                }
                                continue;
                            }
                        }
                        //Update status 
                        this.UpdateStatus = new UpdateInfo() { UpdateStep = UpdateStep.FirmwareUpload };

                        if (result < dataToCopy)
                            throw new Exception(result.ToString());  //Report error

                        // With 70000 bytes in total and 32768-byte chunks, the replies 32768,
                        // 65536 and 70000 pass both checks.
                        if (copyPosition + dataToCopy != result)
                            throw new BytesLostException("Bytes are lost");

                        //Update Progress                    
                        temppercent = startOfSoftwareProgressbarValue + ((copyPosition + dataToCopy) * 100 / totalContents.Length);
                        // Progress for the same 70000 bytes: 32768*100/70000 = 46, then 93, then
                        // 100.
                        this.UpdateProgress = temppercent;
                        // Moves by chunkSize, not dataToCopy. These differ only on the last chunk,
                        // where the position passes the end and the loop stops.
                        copyPosition += chunkSize;
                    }
                    lock (comConnectMutex)
                    {
                        device.Disconnect();
                    }
                    // Reports the full span once every chunk is accepted.
                    temppercent = startOfSoftwareProgressbarValue + 100;
                    this.UpdateProgress = temppercent;
                    // The RTP upload leaves the file in RAM, so the burn command reads it from
                    // "ram:".
                    remoteDir = "ram:";
                }
                catch (Exception ex)
                {
                    this.UpdateStatus = new UpdateInfo() { UpdateStep = UpdateStep.Failed, Exception = ex };
                    retval = false;
                }


                taskUpload.SetResult(retval);

            });

            // Puts progress back to the starting value and shows FirmwareBurn. It runs beside the
            // next continuation on the same task, with no set order between the two.
            taskUpload.Task.ContinueWith(
            (oldTask) =>
            {
                bool success = oldTask.Result;
                if (success)
                {
                    try
                    {
                        this.UpdateProgress = startingProgressbarValue;
                        //Update status
                        this.UpdateStatus = new UpdateInfo() { UpdateStep = UpdateStep.FirmwareBurn };
                    }
                    catch
                    {
                        success = false;
                    }
                }
            });

            // Builds the polling state. Successful becomes false if the upload failed, the burn
            // call threw or the device's startresult is not "ok".
            var taskWaitForUpdateStarted = taskUpload.Task.ContinueWith(
            (oldTask) =>
            {
                bool success = oldTask.Result;
                string oldFirmware = null;
                string oldDeviceType = null;
                if (success)
                {
                    
                    try
                    {
                        IDevice device = deviceFactory.CreateDevice(this.ConnectionSettings);
                        lock (comConnectMutex)
                        {
                            device.Connect();
                        }
                        // Read before the burn so the final step can check the old package version
                        // and write the old device type back.
                        oldFirmware = device.Properties.FirmwareVersion.PackageVersion;
                        oldDeviceType = device.Properties.DeviceType;

                        //Let 3rd party integrators know burn has begun...
                        this.OnBurnSent();

                        // remoteDir and the file name are quoted. UpdateExtraParameter follows the
                        // closing quote directly, so it must bring its own leading separator; when
                        // it is null nothing is added.
                        string result = device.ProtocolManager.RtpProtocol.CallSpecialFunction<string>("DORBETEC.Update_FirmwarePackage \"{0}\", \"/\", \"{1}\"{2}", remoteDir, filenameWithoutPath, this.UpdateExtraParameter);

                        struct_ParseResultUpdate_FirmwarePackage info = ParseResultUpdate_FirmwarePackage(result);

                        //Update status
                        this.UpdateStatus = new UpdateInfo() { UpdateStep = UpdateStep.FirmwareBurn, UpdateStatusXml = result };
                        // A reply without a startresult attribute leaves it null from the parser,
                        // which also fails here.
                        if(info.startresult != "ok")
                        {
                            success = false;
                        }
                        lock (comConnectMutex)
                        {
                            device.Disconnect();
                        }
                    }
                    catch
                    {
                        success = false;
                    }
                }
                // A new object whose fields later rounds fill in. When success is false the
                // polling chain ends after one empty round.
                return new taskPerformUpdateResultGetStatus { Successful = success, OldFirmwarePackage = oldFirmware, OldDeviceType = oldDeviceType };

            });

            //Status Check Completes
            var taskWaitForUpdateFinished_CompSource = new TaskCompletionSource<taskPerformUpdateResultGetStatus>();

            // Completed only by delegateRestartGetStatus once polling ends, and the final
            // device-type step waits on it.
            Task<taskPerformUpdateResultGetStatus> taskWaitForUpdateFinished = taskWaitForUpdateFinished_CompSource.Task;

            //Define Delegate Status Update Function - we use the modification routine to call this and then to have it continue to poll
            //ATTN:  Be careful not to build up stack!
            var delegateForGetStatus = new Func<Task<taskPerformUpdateResultGetStatus>, taskPerformUpdateResultGetStatus>( (obj) => {
                    // One status round. It does nothing once Successful is false, so a failed burn
                    // start passes straight through to the end check.
                    if (!obj.Result.Successful)
                        return obj.Result;
                    // If CreateDevice throws, device stays null, and the Disconnect in finally
                    // throws into the inner catch, where it is ignored.
                    IDevice device = null;
                    try
                    {
                        device = deviceFactory.CreateDevice(this.ConnectionSettings);
                        lock (comConnectMutex)
                        {
                            device.Connect();
                        }

                        // The reply is a quoted XML status string, parsed below.
                        string resultStatus = device.ProtocolManager.RtpProtocol.SendRtpCommand("DORBETEC.Update_FirmwarePackage_Status");
                        struct_ParseResultUpdate_FirmwarePackage_status statusInfo = ParseResultUpdate_FirmwarePackage_status(resultStatus);
                        //Ensure progress is never reduced, but can be set higher
                        obj.Result.prog = Math.Max(obj.Result.prog, statusInfo.prog);
                        // For example, replies of 40, 35 and 60 report 40, 40 and 60.
                        this.UpdateProgress = obj.Result.prog;
                        // A reply that can't be parsed leaves state null, which counts as
                        // finished, and Successful becomes false.
                        if (statusInfo.state != "inprogress")   //inprogress
                        {              
                            obj.Result.FinishedStateText = statusInfo.state;  // done|canceled|error
                            obj.Result.FinishedStateTextDetail = resultStatus;
                            obj.Result.Successful = (statusInfo.state == "done");
                            obj.Result.ErrorCodeText = statusInfo.errorCodeTexts;
                            //We're done - send final status...
                            obj.Result.GetStateContinue = false;
                        }
                        //Update status
                        this.UpdateStatus = new UpdateInfo() { UpdateStep = (statusInfo.state == "done") ? UpdateStep.DeviceInitializing : UpdateStep.FirmwareBurn, UpdateStatusXml = resultStatus, ErrorCodes = statusInfo.errorCodes };

                    }
                    catch (Exception ex)
                    {
                        // The error is only logged. GetStateContinue stays true, so the next round
                        // tries again until the timeout.
                        Log.Warn("Error reading status", ex);
                    }
                    finally
                    {
                        try
                        {
                            lock (comConnectMutex)
                            {
                                device.Disconnect();
                            }
                        }
                        catch(Exception ex)
                        {
                        }
                    }
                    return obj.Result;
            });

            // Waits by a one-shot timer instead of blocking a thread. It returns a completion
            // source that the timer thread completes with the same polling object.
            var delegateSleep8000 = new Func<Task<taskPerformUpdateResultGetStatus>, TaskCompletionSource<taskPerformUpdateResultGetStatus>>
                


                
                
                
                
                
                (
                (obj) =>
                {
                    var tcs = new TaskCompletionSource<taskPerformUpdateResultGetStatus>();
                    System.Timers.Timer Interval1 = new System.Timers.Timer();
                    Interval1.AutoReset = false; //Fire once!
                    // The constant holds milliseconds, so the wait is 8 seconds.
                    Interval1.Interval = GET_STATUS_SECONDS_INTERVAL;
                    Interval1.Enabled = true;
                    Interval1.Elapsed += (sender, e) =>
                    {
                        //The TimerInterval event is simpler to use and configure than starting a new task which complicates and creates possiblity for stack overflow.
                        tcs.SetResult(obj.Result);
                    };
                    Interval1.Start();
                    return tcs;
                }
                
                
                
                
                
                );


            //Define a little recursive chaining
            Action<Task<taskPerformUpdateResultGetStatus>> delegateRestartGetStatus = null;

            // Decides after each round whether to end the chain or to schedule another wait,
            // status read and itself. Each round attaches new continuations to new tasks, so the
            // call stack does not grow.
            delegateRestartGetStatus = new Action<Task<taskPerformUpdateResultGetStatus>>((obj) =>
            {
                // The timeout is checked only while polling would go on, comparing the minutes
                // since startGetStatus with UPDATE_TIMEOUT_DURATION.
                if (obj.Result.GetStateContinue)
                {
                    //Timeout means we failed
                    //15 minutes is absolute MAXIMUM it can take to update the device
                    if ((DateTime.Now - obj.Result.startGetStatus).Minutes >= UPDATE_TIMEOUT_DURATION)
                    {
                        obj.Result.GetStateContinue = false;
                        obj.Result.Successful = false;
                        obj.Result.FinishedStateText = "Update Timed out";
                        obj.Result.FinishedStateTextDetail = "15 Minutes time out...";
                    }
                }
                // A stop request overrides any result, including a round that just finished as
                // "done".
                if (doStop)
                {
                    obj.Result.GetStateContinue = false;
                    obj.Result.Successful = false;
                    obj.Result.Canceled = true;
                    obj.Result.FinishedStateText = "Manually Stopped";
                }

                    // Completing the source releases the final continuation, which returns the
                    // result to the caller.
                    if (!obj.Result.GetStateContinue)
                    {
                        //Finished - respond to the continuation with our task and return...
                        taskWaitForUpdateFinished_CompSource.SetResult(obj.Result);
                        return;
                    }

                    //Update Notification - extend loop (sleep timeout) and then check status again
                    var tempTask1 = delegateSleep8000(obj).Task;
                    var tempContinuationTask1 = tempTask1.ContinueWith<taskPerformUpdateResultGetStatus>(delegateForGetStatus);

                    //Attach Loop or Exit
                    //Delegate Definitions for Asynchronous Chain (Self-feeding loop)
                    
                    
                    
                    tempContinuationTask1.ContinueWith(delegateRestartGetStatus);  // Restart chain - feed ourslef...
                });

            /////////////////



            //Start AFTER the update has started - wait 8 seconds and then get status of device
            taskWaitForUpdateStarted.ContinueWith((oldTask) =>
            {
                // A failed start still goes through one 8-second wait and one empty status round
                // before the chain completes.
                if (!oldTask.Result.Successful)
                {
                    oldTask.Result.GetStateContinue = false;
                }
                // The 15-minute timeout is counted from this point.
                oldTask.Result.startGetStatus = DateTime.Now;

                //Create Task to allow 8 seconds between status requests
                var tempTask = delegateSleep8000(oldTask).Task;
                var tempContinuationTask = tempTask.ContinueWith<taskPerformUpdateResultGetStatus>(delegateForGetStatus);

                //Attach Loop or Exit
                tempContinuationTask.ContinueWith(delegateRestartGetStatus);  //The restart is not really recurrsive but picks up and is active on old TaskCompletionSource, FINE!


            });



            /////////////////////
            Task<taskPerformUpdateResultGetStatus> task = taskWaitForUpdateFinished.ContinueWith((obj) =>
            {
                var result = obj.Result;
                // Runs only after a successful update from one of these two old package versions.
                if(result.Successful && 
                    (result.OldFirmwarePackage == "01-02-01-S" || result.OldFirmwarePackage == "01-02-02-S"))
                {
                    //3 Modify device type so we don't get stuck in 'ping loop from unknown operation'
                    //ATTN:  Catch any exceptions and bypass this step! (if unit hasn't gone back into app mode, it will ignore the command and throw an exception)
                    try
                    {
                        IDevice device = deviceFactory.CreateDevice(this.ConnectionSettings);
                        lock (comConnectMutex)
                        {
                            device.Connect();
                        }

                        // Writes the old device type into string parameter 20, index 0, and takes
                        // the reply containing that type as confirmation.
                        string result2 = device.ProtocolManager.RtpProtocol.CallSpecialFunction<string>("DORBETEC.SetStringParameter {0},{1},{2}", 20, 0, "\"" + result.OldDeviceType + "\"");
                        if (!result2.Contains(result.OldDeviceType))
                        {
                            result.Successful = false;
                        }
                        // The reset is sent even when the confirmation check failed. Any exception
                        // skips the rest, and the result is kept as it was.
                        device.ProtocolManager.RtpProtocol.CallSpecialFunction<string>("DORBETEC.Reset {0}", "\"Update sets DeviceType to " + result.OldDeviceType + "\"");
                        lock (comConnectMutex)
                        {
                            device.Disconnect();
                        }
                    }
                    catch
                    {
                    }

                }

                //Update progress only of successful
                if(result.Successful)
                    this.UpdateProgress = 100;

                // Cleared on every outcome so the next update is not stopped at once.
                doStop = false;
                return result;
            });

            // Exposes the result as the public base type.
            return task.ContinueWith<taskPerformUpdateResult>((obj) => obj.Result);
            /////////////////////
        }

        /// <summary>
        /// Attributes of the burn command's reply. Fields stay null when missing.
        /// </summary>
        private struct struct_ParseResultUpdate_FirmwarePackage
        {
            public String startresult;
            public String flag;
            public String errorcode;
            public String errorstring;
        }

        /// <summary>
        /// Reads the attributes of the XML reply's root. Parse errors are logged, and the partly
        /// filled struct is returned.
        /// </summary>
        private struct_ParseResultUpdate_FirmwarePackage ParseResultUpdate_FirmwarePackage(String result)
        {
            struct_ParseResultUpdate_FirmwarePackage returnStruct = new struct_ParseResultUpdate_FirmwarePackage();

            //start result = ok, has flag and error code attributes - all others grouped under finished = "final"
            try
            {
                var xmlreader =  new StringReader(result);
                XDocument oDoc = XDocument.Load(xmlreader);
                // Required. If it is missing, the null reference throws into the catch, and
                // startresult stays null.
                returnStruct.startresult = oDoc.Root.Attribute("startresult").Value;
                XAttribute flagAttribute = oDoc.Root.Attribute("flag");
                if(flagAttribute != null)
                    returnStruct.flag = flagAttribute.Value;
                XAttribute errorCodeAttribute = oDoc.Root.Attribute("errorcode");
                if(errorCodeAttribute != null)
                    returnStruct.errorcode = errorCodeAttribute.Value;
                XAttribute errorStringAttribute = oDoc.Root.Attribute("errorstring");
                if(errorStringAttribute != null)
                    returnStruct.errorstring = errorStringAttribute.Value;
            }
            catch (Exception ex)
            {
                Log.Warn("Error in ParseResultUpdate_FirmwarePackage", ex);
            }

            return returnStruct;
        }

        private struct struct_ParseResultUpdate_FirmwarePackage_status
        {
            public string state;
            public int prog;
            public string errorCodeTexts;
            public List<int> errorCodes;
        }

        /// <summary>
        /// Parses a quoted XML status reply. On any error it returns what was read so far; state is
        /// null when nothing was read.
        /// </summary>
        private struct_ParseResultUpdate_FirmwarePackage_status ParseResultUpdate_FirmwarePackage_status(String result)
        {
            struct_ParseResultUpdate_FirmwarePackage_status returnStruct = new struct_ParseResultUpdate_FirmwarePackage_status();
            // Set first, so callers can append to or read both fields even when parsing fails.
            returnStruct.errorCodeTexts = string.Empty;
            returnStruct.errorCodes = new List<int>();

            //<status errorcode="" errorstring="" flag="" state="" prog=""></status>
            //state is inprogress|done|canceled|error

            try
            {
                //Remove leading and trailing quotes
                var xmlreader = new StringReader(result.Substring(1, result.Length - 2));
                // A reply shorter than two characters makes the Substring above throw, which lands
                // in the outer catch with state still null.
                XDocument oDoc = XDocument.Load(xmlreader);
                XAttribute state = oDoc.Root.Attribute("state");
                if(state != null)
                    returnStruct.state = state.Value;
                XAttribute progress = oDoc.Root.Attribute("prog");
                if(progress != null)
                {
                    // A failed parse leaves prog at 0, and the caller's Math.Max keeps the earlier
                    // value.
                    if(!Int32.TryParse(progress.Value, out returnStruct.prog))
                    {
                        Log.Warn("Failed tp parse r.prog");
                    }
                }

                try
                {
                    // Collects errorcode attributes from the direct children of the root only. A
                    // value that can't be parsed becomes 0, because TryParse overwrites i on
                    // failure.
                    var errorList =
                        oDoc.Root.Elements().SelectMany(e => e.Attributes())
                        .Where(a => a.Name == "errorcode")
                        .Select(a => a.Value)
                        .Select(v =>
                        {
                            int i = 1000000;
                            Int32.TryParse(v, out i);
                            return i;
                        }
                        );
                    foreach (var item in errorList)
                    {
                        int code = item;
                        // Codes not in UpdateErrorList.errorList are dropped. For codes 5 and 9
                        // with only 5 listed, the text has one line and the list holds [5].
                        if (UpdateErrorList.errorList.ContainsKey(code))
                        {
                            returnStruct.errorCodeTexts += UpdateErrorList.errorList[code] + Environment.NewLine;
                            returnStruct.errorCodes.Add(code);
                        }
                    }

                }
                catch (Exception ex)
                {
                    Log.Warn("Error in ParseResultUpdate_FirmwarePackage_status", ex);
                }
            }
            catch (Exception ex)
            {
                Log.Warn("Error in ParseResultUpdate_FirmwarePackage_status", ex);
            }

            return returnStruct;
        }

        /// <summary>
        /// In minutes. Used by both update paths.
        /// </summary>
        const short UPDATE_TIMEOUT_DURATION = 15;
        /// <summary>
        /// In milliseconds, used as the timer interval between status reads.
        /// </summary>
        const short GET_STATUS_SECONDS_INTERVAL = 8000;
        /// <summary>
        /// Modbus Vs Rs485
        /// </summary>
        /// <param name="port"></param>
        /// <param name="address"></param>

        public Task<taskPerformUpdateResult> StartUpdateModbusRs485(SerialPort port, byte address)
        {
            // Works synchronously inside one task. It writes the file as records, sends a trigger
            // write, then polls a progress register. Failures come back as Successful false with
            // the exception message, not as a faulted task.
            ValidateEventHandlers();
            var taskModbus = Task.Factory.StartNew<taskPerformUpdateResult>(() =>
            {
                var task = new taskPerformUpdateResult();
                task.Successful = false;
                try
                {
                    byte[] fileContents = System.IO.File.ReadAllBytes(this.Filename);
                    // The device always receives this fixed name, whatever Filename holds.
                    String remoteFilename = @"modbus_update.rfwps";
                    byte[] fileBytes = Encoding.ASCII.GetBytes(remoteFilename);
                    // Same layout as the RTP path: the name, one zero byte, then the file bytes.
                    byte[] finalPacket = new byte[fileBytes.Length + fileContents.Length + 1];
                    Array.Copy(fileBytes, finalPacket, fileBytes.Length);
                    finalPacket[fileBytes.Length] = 0;
                    Array.Copy(fileContents, 0, finalPacket, fileBytes.Length + 1, fileContents.Length);
                    fileContents = finalPacket;


                    // Returns once every record got a reply, having raised file-sending progress
                    // from 0 to 100.
                    this.SendFirmwarePacketViaModbus(port, fileContents, address);

                    // The send step may have opened the port already. Otherwise it is opened here.
                    if (!port.IsOpen)
                    {
                        port.Open();
                    }


                    byte[] buffer = new byte[500];
                    byte[] rxbuf = new byte[500];

                    ushort CRC;
                    // As over RTP, 15 minutes from the burn command is the most an update may take.
                    DateTime startGetStatus = DateTime.Now;

                    // This is Modbus function 0x10 (write multiple registers) to register 0x9D12:
                    // 1 register, 2 data bytes, value 42, then the CRC low byte first. It is
                    // resent until at least 7 reply bytes arrive within the wait window, or until
                    // the update times out.
                    do
                    {
                        buffer[0] = address;
                        buffer[1] = 0x10;
                        buffer[2] = 0x9d;
                        buffer[3] = 0x12;
                        buffer[4] = 0;
                        buffer[5] = 0x01;
                        buffer[6] = 2;
                        buffer[7] = 0;
                        buffer[8] = 42;
                        CRC = CRC16(buffer, 0, 9);
                        buffer[9] = (byte)(CRC & 0xff);
                        buffer[10] = (byte)(CRC >> 8);
                        port.Write(buffer, 0, 11);


                        // wait for answer
                        DateTime time = System.DateTime.Now;
                        bool timeout = false;
                        while (port.BytesToRead < 7)
                        {
                            Thread.Sleep(1);
                            // Waits about 200 ms for a reply.
                            if ((System.DateTime.Now - time).Milliseconds > 200)
                            {
                                timeout = true;
                                break;
                            }
                        }

                        Thread.Sleep(3);

                        // The reply bytes are read off and thrown away. Only whether they arrived
                        // counts.
                        port.Read(rxbuf, 0, port.BytesToRead);

                        if (timeout)
                        {
                            // After the wait runs out, the trigger write is sent again until 15
                            // minutes have passed.
                            if ((DateTime.Now - startGetStatus).TotalMinutes >= UPDATE_TIMEOUT_DURATION)
                                throw new Exception("Update Timed out");
                            continue;
                        }

                        break;

                    }
                    while (true);



                    // Reads one holding register (function 0x03) at 0x9D13 about once a second
                    // until it shows 100, a negative value or the timeout.
                    while (true)
                    {
                        buffer[0] = address;
                        buffer[1] = 0x03;
                        buffer[2] = 0x9d;
                        buffer[3] = 0x13;
                        buffer[4] = 0;
                        buffer[5] = 0x01;
                        CRC = CRC16(buffer, 0, 6);
                        buffer[6] = (byte)(CRC & 0xff);
                        buffer[7] = (byte)(CRC >> 8);
                        port.Write(buffer, 0, 8);

                        // wait for answer
                        DateTime time = System.DateTime.Now;
                        while (port.BytesToRead < 7)
                        {
                            System.Threading.Thread.Sleep(1);
                            if ((System.DateTime.Now - time).Milliseconds > 200)
                            {
                                break;
                            }
                        }

                        System.Threading.Thread.Sleep(5);    // some time for 485 to change its mode and receive all bytes

                        int rxlength = port.Read(rxbuf, 0, port.BytesToRead);

                        // A normal reply to one register is 7 bytes: address, function, byte
                        // count, two data bytes and the CRC. Any other reply is ignored for that
                        // round.
                        if (rxlength == 7 && rxbuf[1] == 3)
                        {
                            // restore value
                            Int16 value = (Int16)(((rxbuf[3] << 8)) | (rxbuf[4]));


                            // The data bytes form a signed big-endian value. 0x00 0x3C gives 60,
                            // shown as progress. 0xFF 0xFE gives -2, an error.
                            if (value > 0 && value <= 100)
                            {
                                //Update status 
                                this.UpdateStatus = new UpdateInfo() { UpdateStep = UpdateStep.FirmwareBurn };
                                this.UpdateProgress = value;
                            }

                            // The failed status is published with the code before the throw ends
                            // the loop.
                            if (value < 0)
                            {
                                //Update status
                                var s = new UpdateInfo() { UpdateStep = UpdateStep.Failed };
                                s.ErrorCodes.Add(value);
                                this.UpdateStatus = s;
                                throw new Exception("Error on update: ID = " + value.ToString());
                            }

                            if (value == 100)
                            {
                                break;
                            }
                        }

                        // Measured from before the trigger loop, so the trigger and polling share
                        // one 15-minute limit.
                        if ((DateTime.Now - startGetStatus).TotalMinutes >= UPDATE_TIMEOUT_DURATION)
                            throw new Exception("Update Timed out");
                        Thread.Sleep(1000);
                    }





                    task.Successful = true;
                }

                catch (Exception ex)
                {
                    // Both texts get the message, and Successful stays false.
                    task.FinishedStateText = ex.Message;
                    task.FinishedStateTextDetail = ex.Message;
                }


                // Reached after success and after a caught failure alike.
                port.Close();

                return task;
            }
            );

            return taskModbus;
        }


        public const short FULL_PROGRESS = 100;
        /// <summary>
        /// Every step creates a new device from this factory using the current ConnectionSettings.
        /// </summary>
        DeviceFactory deviceFactory;
        /// <summary>
        /// Set by StopUploadTask. Read by the RTP chunk loop and the polling chain, and cleared
        /// when StartUpdate's chain ends.
        /// </summary>
        bool doStop;

        public UpdateService()
        {
            doStop = false;
            deviceFactory = new DeviceFactory();
        }

        /// <summary>
        /// Table-driven CRC starting at 0xFFFF over len bytes from offset, using the two Binaries
        /// tables. Callers put the low byte first in the frame.
        /// </summary>
        private ushort CRC16(byte[] ucpuchMsg, UInt32 offset, uint len)
        {
            byte uchCRCHi = 0xFF;
            byte uchCRCLo = 0xFF;

            uint len2 = len;
            uint msg = 0;

            while ((len2--) != 0)
            {


                // The table index comes from the running low byte and the next message byte.
                byte uIndex = (byte)(uchCRCLo ^ ucpuchMsg[msg + offset]);
                msg++;

                uchCRCLo = (byte)(uchCRCHi ^ Binaries.auchCRCHi[uIndex]);
                uchCRCHi = Binaries.auchCRCLo[uIndex];

            }
            return (ushort)((uchCRCHi << 8) | uchCRCLo);
        }


        public event Action<UpdateService, int> UpdateProgressChanged;

        public event Action<UpdateService, UpdateInfo> UpdateStatusChanged;
        public event Action<UpdateService> BurnSent;


        /// <summary>
        /// Write-only from outside. Read by both update paths.
        /// </summary>
        public string Filename { private get; set; }
        public ConnectionSettingsBase ConnectionSettings { get; set; }
        /// <summary>
        /// Added raw to the burn command string. See the format there.
        /// </summary>
        public string UpdateExtraParameter { private get; set; }

        private int updateProgress;
        public int UpdateProgress
        {
            get { return updateProgress; }
            // Raises UpdateProgressChanged on every assignment, even when the value is the same.
            private set { updateProgress = value; OnUpdateProgressChanged(value); }
        }

        private UpdateInfo updateStatus;
        public UpdateInfo UpdateStatus
        {
            get { return updateStatus; }
            private set { updateStatus = value; OnUpdateStatusChanged(value); }
        }


        /// <summary>
        /// Sends the file as Modbus write-file-record requests (function 21), up to 200 data bytes
        /// each, and moves on only after a reply.
        /// </summary>
        private void SendFirmwarePacketViaModbus(SerialPort port, byte[] fileContents, byte address)
        {
            // If either event is missing, nothing is sent.
            if (UpdateStatusChanged == null || UpdateProgressChanged == null)
            {
                return;
            }

            int fileLength = fileContents.Length;

            byte[] buffer = new byte[500];
            byte[] rxbuf = new byte[500];

            uint filepos2 = 0;

            ushort upgradepos1 = 0;
            ushort upgradepos2 = 0;


            if (!port.IsOpen)
            {
                port.Open();
            }

            // Pauses, then drains stale bytes so old input is not taken as a reply.
            System.Threading.Thread.Sleep(200);

            port.Read(buffer, 0, port.BytesToRead);

            while (true)
            {
                uint lengthFlash = (uint)fileLength - filepos2;
                // Caps each record at 200 data bytes. A 1000-byte file goes out as 5 records.
                if (lengthFlash > 200) lengthFlash = 200;  //optimal computed distance
                buffer[0] = address;
                // Layout: address, function 21, request byte count (data + 7), reference type 6,
                // file number, record number, record length, data, CRC.
                buffer[1] = 21;
                buffer[2] = (byte)(lengthFlash + 7);
                buffer[3] = 6;
                buffer[4] = 0;
                buffer[5] = (byte)(upgradepos1 & 0xff);
                buffer[6] = (byte)(upgradepos2 >> 8);
                buffer[7] = (byte)(upgradepos2 & 0xff);
                buffer[8] = 0;
                // Record length is in 16-bit registers, so 200 bytes gives 100.
                buffer[9] = (byte)(lengthFlash >> 1);

                for (int i = 0; i < lengthFlash; i++)
                {
                    buffer[i + 10] = fileContents[filepos2 + i];
                }

                // The CRC covers the 10 header bytes and the data. For 200 bytes it is taken over
                // 210 bytes, and 212 bytes are written.
                UInt16 CRC = CRC16(buffer, 0, lengthFlash + 10);


                buffer[10 + lengthFlash] = (byte)(CRC & 0xff);
                buffer[11 + lengthFlash] = (byte)(CRC >> 8);

                port.Write(buffer, 0, (int)lengthFlash + 12);

                // wait for answer
                DateTime time = System.DateTime.Now;
                bool timeout = false;
                while (port.BytesToRead < 4)
                {
                    System.Threading.Thread.Sleep(1);
                    if ((System.DateTime.Now - time).Milliseconds > 200)
                    {
                        timeout = true;
                        break;
                    }
                }

                Thread.Sleep(3);

                port.Read(buffer, 0, port.BytesToRead);

                // Without a reply, the same record is sent again with the same numbers, with no
                // limit on retries.
                if (!timeout)
                {
                    filepos2 += lengthFlash;
                    upgradepos2++;
                    // Record numbers run 0 to 9999, then wrap while the file number goes up. After
                    // 10000 records of 200 bytes (2,000,000 bytes) the file number is 1.
                    if (upgradepos2 >= 10000)
                    {
                        upgradepos2 = 0;
                        upgradepos1++;
                    }
                    // Raises the event directly, so the UpdateProgress property is not changed. A
                    // 1000-byte file reports 20, 40, 60, 80 and 100.
                    UpdateProgressChanged(this, (int)(filepos2 * 100 / fileContents.Length)); ;
                    if (filepos2 >= fileContents.Length)
                    {
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// Called at the start of both update paths, before any task starts.
        /// </summary>
        private void ValidateEventHandlers()
        {
            if (UpdateProgressChanged == null)
                throw new ArgumentNullException("Progress handler not set");

            if (UpdateStatusChanged == null)
                throw new ArgumentNullException("Status handler not set");
        }


        //Return True if older one is bigger than new one
        public static Boolean IsDowngradeAttempted(String fwNewString, String fwOldString)
        {
            // For example, new "x-1-4-0" and old "x-1-3-9" give the fields 1,4,0 and 1,3,9.
            var fwNew = fwNewString.Split('-');
            var fwOld = fwOldString.Split('-');

            // Field 0 is ignored. The first field that differs decides, so the example returns
            // false at i=2 because 4 > 3. Fields 1 to 3 must parse as integers. Equal versions
            // return false.
            for (var i = 1; i <= 3; i++)
            {
                if (int.Parse(fwNew[i]) < int.Parse(fwOld[i]))
                    return true;
                if (int.Parse(fwNew[i]) > int.Parse(fwOld[i]))
                    return false;
            }

            return false;
        }

        public static string GetVersionString(string file, char separator)
        {
            string versionString = null;

            // For "fw_1.2.3.bin" with '_' this gives "fw_1.2.3", and the result is "1.2.3".
            string temp = Path.GetFileNameWithoutExtension(file);
            if (temp.Contains(separator))
            {
                // Only the second piece is returned, so "a_b_c" gives "b".
                versionString = temp.Split(separator)[1];
            }

            return versionString;
        }

        protected void OnUpdateProgressChanged(int progress)
        {
            // The local copy keeps the check and the call on the same delegate even if a handler
            // is removed in between.
            var handler = UpdateProgressChanged;

            if (handler != null)
                handler(this, progress);
        }

        protected void OnUpdateStatusChanged(UpdateInfo updateStatus)
        {
            var handler = UpdateStatusChanged;

            if (handler != null)
                handler(this, updateStatus);
        }

        protected void OnBurnSent()
        {
            var handler = BurnSent;
            if (handler != null)
                BurnSent(this);
        }


        public void StopUploadTask()
        {
            // Only sets the flag. It takes effect at the next chunk or polling round of
            // StartUpdate, and the Modbus path never reads it.
            doStop = true;
        }

    }
}
