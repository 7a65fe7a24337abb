/*
 * Programs a serial-attached flash memory from a raw file on a background thread and shows
 * progress on a dynamic panel. The constructor fills one StatusProgressData object, which is
 * passed as the worker argument and as the UserState of every progress report, so the worker
 * thread and the UI-side handlers share it. DoWork runs a fixed sequence: write enable, then poll
 * status until the write-enable bit is set, bulk erase, then poll until the busy bit clears, then
 * for each 256-byte page do write enable, poll, page write and poll again. Each Send_ helper
 * COBS-encodes a short command, reads one zero-terminated reply, decodes it and checks that it
 * echoes the command. StartTransfer begins a run; StopTransfer only requests cancellation, which
 * DoWork checks between steps.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.IO.Ports;
using System.Windows.Forms;
using System.Diagnostics;

namespace FireGeniusPro
{
    /// <summary>
    /// The panel, port, file name and byte count are fixed at construction and held in one shared
    /// data object.
    /// </summary>
    public class VADBackgroundWorker : BackgroundWorker
    {
        /// <summary>
        /// DoWork receives this object as its argument, ProgressChanged gets it back as UserState,
        /// and RunWorkerCompleted reads it directly.
        /// </summary>
        protected StatusProgressData mProgressData;

        /// <summary>
        /// panel is dynamic and must expose Minimum, Maximum and Value. totaldata sets the progress
        /// range and the number of 256-byte pages, rounded up: 1000 gives remaining 744, 488, 232,
        /// then -24, so four pages are written.
        /// </summary>
        public VADBackgroundWorker(dynamic panel, SerialPort port, string filename, int totaldata)
        {
            mProgressData = new StatusProgressData();

            //Flash programming task
            this.WorkerReportsProgress = true;
            // With a synchronization context, such as a Forms UI thread, ProgressChanged and
            // RunWorkerCompleted run on the thread that started the worker, and that is where the
            // panel is touched.
            this.DoWork +=new DoWorkEventHandler(VadTask_DoWork);
            this.RunWorkerCompleted +=new RunWorkerCompletedEventHandler(VadTask_RunWorkerCompleted);
            this.ProgressChanged += new ProgressChangedEventHandler(VadTask_ProgressChanged);

            // CancelAsync in StopTransfer throws InvalidOperationException unless this is set.
            this.WorkerSupportsCancellation = true;

            mProgressData = new StatusProgressData();
            mProgressData.Watch = new Stopwatch();
            mProgressData.DataSent = 0;
            mProgressData.TotalData = totaldata;
            mProgressData.Port = port;
            mProgressData.RawFileName = filename;
            mProgressData.ProgressPanel = panel;
            // This lets the Send_ helpers report progress through the data object alone.
            mProgressData.Worker = this;
        }

        public void StartTransfer()
        {
            // The panel range is in bytes, so Value later moves in 256-byte steps.
            mProgressData.ProgressPanel.Minimum = 0;
            mProgressData.ProgressPanel.Maximum = mProgressData.TotalData;
           mProgressData.ProgressPanel.Value = 0;

            // The stopwatch runs until RunWorkerCompleted stops it, so it covers both erasing and
            // programming.
            mProgressData.Watch.Start();
            // BackgroundWorker throws InvalidOperationException if a run is already in progress.
            RunWorkerAsync(mProgressData);
        }

        public void StopTransfer()
        {
            // CancelAsync only sets CancellationPending. DoWork checks it in the enable-wait loop,
            // before erasing, after the erase wait and before each page, so an erase or page
            // already under way finishes first.
            if (IsBusy == true)
            {
                // Cancel the asynchronous operation.
                CancelAsync();
            }
        }

        private void VadTask_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Every ReportProgress call in this class passes the shared data object, so the cast
            // yields it.
            StatusProgressData data = e.UserState as StatusProgressData;

            // The clamp is needed because DataSent grows in whole pages. With TotalData 1000, the
            // last page brings DataSent to 1024, which is above Maximum.
            data.ProgressPanel.Value = Math.Min(data.DataSent, data.ProgressPanel.Maximum);
        }

        private void VadTask_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // This runs after success, cancellation and early return alike, so the stopwatch is
            // stopped and the panel reset in every case.
            mProgressData.Watch.Stop();
            mProgressData.ProgressPanel.Value = 0;
            // DataSource is opened only after erasing, so a run that ended earlier still has it
            // null.
            if (mProgressData.DataSource != null)
                mProgressData.DataSource.Close();
        }

        private void VadTask_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker task = sender as BackgroundWorker;
            // This is the same object as mProgressData.
            StatusProgressData data = e.Argument as StatusProgressData;

            bool returncode = false;  
            // This sets how many extra status reads are allowed while waiting for the write-enable
            // bit.
            int timeout = 5;
            // It drops by 256 per page, and the page loop ends once it reaches zero or below.
            int remaining_data = data.TotalData;
            // One buffer holds each outgoing command, and each decoded reply overwrites it in
            // place. 1024 bytes covers the 262-byte page-write frame.
            byte[] raw_packet = new byte[1024];

            try
            {
                //Controlla write abilitata 
                returncode = Send_WRITEENABLE(raw_packet, data);
                // Each failure path sets Message, reports it and sets e.Cancel, so the completed
                // event sees a cancelled run with no result.
                if (returncode == false)
                {
                    data.Message = "Errore su abilita scrittura!";
                    task.ReportProgress(0, data);
                    e.Cancel = true;
                    return;
                }

                bool wip, wel;
                while (true)
                {
                    if (task.CancellationPending == true)
                    {
                        e.Cancel = true;
                        return;
                    }

                    wip = false;
                    wel = false;
                    // wip is bit 0 of the status byte (busy) and wel is bit 1 (write enabled).
                    returncode = Send_READSTATUS(raw_packet, data, out wip, out wel);
                    if (returncode == true)
                    {
                        if (wel == true)
                            break;

                        // Because of the post-decrement, a timeout of 5 allows six status reads in
                        // all: the reads at 5, 4, 3, 2 and 1 retry, and the sixth, at 0, fails.
                        if (timeout-- > 0)
                            continue;

                        data.DataSent = 0;
                        data.Message = "Impossibile abilitare la scrittura su flash!";
                        task.ReportProgress(0, data);
                        e.Cancel = true;
                        return;
                    }
                    else
                    {
                        // The status read itself failed; Send_READSTATUS has already shown any
                        // message box.
                        data.DataSent = 0;
                        data.Message = "Impossibile abilitare la scrittura su flash!";
                        task.ReportProgress(0, data);
                        e.Cancel = true;
                        return;
                    }
                }

                // This refills the count of extra status reads used by the write-enable waits in
                // the page loop.
                timeout = 5;

                //Cancella flash
                if (task.CancellationPending == true)
                {
                    e.Cancel = true;
                    return;
                }

                data.Message = "Cancellazione in corso....";
                task.ReportProgress(0, data);

                // Only the command is acknowledged here. The polling below waits for the erase to
                // complete.
                returncode = Send_BULKERASE(raw_packet, data);
                if (returncode == false)
                {
                    data.DataSent = 0;
                    data.Message = "Impossibile durante la cancellazione della memoria!";
                    task.ReportProgress(0, data);
                    e.Cancel = true;
                    return;
                }


                // DataSent is zeroed so the panel starts from empty before the first page.
                data.DataSent = 0;
                data.Message = "Scrittura in corso....";
                task.ReportProgress(0, data);

                //Controllo che la cancellazione sia completata
                while (true)
                {
                    wip = false;
                    wel = false;
                    returncode = Send_READSTATUS(raw_packet, data, out wip, out wel);
                    if (returncode == true)
                    {
                        // There is no delay and no retry limit; only a cleared busy bit or a
                        // failed status read ends this wait.
                        if (wip == true)
                            continue;    //Retry
                        else
                            break;      //Erase completed
                    }
                    else
                    {
                        data.DataSent = 0;
                        data.Message = "Errore durante la verifica della scrittura!";
                        task.ReportProgress(0, data);
                        e.Cancel = true;
                        return;
                    }

                }

                if (task.CancellationPending == true)
                {
                    e.Cancel = true;
                    return;
                }


                int address = 0;
                // The file is opened only after erasing, and RunWorkerCompleted closes it. Each
                // page write reads the next 256 bytes from the current position, which keeps file
                // offset and flash address in step.
                data.DataSource = System.IO.File.OpenRead(data.RawFileName);
                //Programma flash
                while (true)
                {
                    if (task.CancellationPending == true)
                    {
                        e.Cancel = true;
                        return;
                    }

                    if (remaining_data <= 0)
                        break;

                    //Abilita la scrittura
                    returncode = Send_WRITEENABLE(raw_packet, data);
                    if (returncode == false)
                    {
                        data.DataSent = 0;
                        data.Message = "Errore durante l'abilitazione della scrittura!";
                        task.ReportProgress(0, data);
                        e.Cancel = true;
                        return;
                    }

                    while (true)
                    {
                        wip = false;
                        wel = false;
                        returncode = Send_READSTATUS(raw_packet, data, out wip, out wel);
                        if (returncode == true)
                        {
                            if (wel == true)
                                break;

                            if (timeout-- > 0)
                                continue;

                            data.DataSent = 0;
                            data.Message = "Impossibile abilitare la scrittura su flash!";
                            task.ReportProgress(0, data);
                            e.Cancel = true;
                            return;
                        }
                        else
                        {
                            data.DataSent = 0;
                            data.Message = "Impossibile abilitare la scrittura su flash!";
                            task.ReportProgress(0, data);
                            e.Cancel = true;
                            return;
                        }
                    }


                    //Invia 256 bytes
                    returncode = Send_PAGEWRITE(raw_packet, data, address);
                    if (returncode == false)
                    {
                        data.DataSent = 0;
                        data.Message = "Errore durante la scrittura delle pagine!";
                        task.ReportProgress(0, data);
                        e.Cancel = true;
                        return;
                    }

                    while (true)
                    {
                        wip = false;
                        wel = false;
                        returncode = Send_READSTATUS(raw_packet, data, out wip, out wel);
                        if (returncode == true)
                        {
                            // The next command is not sent until the page has been written.
                            if (wip == true)
                                continue;
                            else
                                break;      //Write completed
                        }
                        else
                        {
                            data.DataSent = 0;
                            data.Message = "Impossibile abilitare la scrittura su flash!";
                            task.ReportProgress(0, data);
                            e.Cancel = true;
                            return;
                        }

                    }

                    // Addresses advance one page at a time: 0, 256, 512 and so on.
                    address = address + 256;
                    remaining_data = remaining_data - 256;
                    // This counts a whole page even when the file had fewer bytes left.
                    data.DataSent = data.DataSent + 256;

                    //Aggiorna progresso
                    task.ReportProgress(0, data);
                }

                data.Message = "Scrittura completata!";
                // Only a run that reaches here sets Result; every other exit sets e.Cancel
                // instead.
                e.Result = data;
            }
            catch
            {
                // This catches any exception the helpers do not handle themselves, such as one
                // from opening the file, and ends the run like a failed step.
                data.DataSent = 0;
                data.Message = "Errore su seriale!";
                task.ReportProgress(0, data);
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// Programma una pagina flash
        /// </summary>
        /// <param name="raw_packet"></param>
        /// <param name="progress"></param>
        /// <param name="address">Indirizzo per la pagina da 256 bytes</param>
        /// <returns></returns>
        private bool Send_PAGEWRITE(byte[] raw_packet, StatusProgressData progress, int address)
        {
            int length = 0;
            int byteread = 0;
            int i1 = 0;
            int packetlen = 0;
            int returnLen;
            byte[] encoded_packet = new byte[1024];
            byte[] raw_data = null;

            //Scrive un pagina flash da 256 bytes
            try
            {
                // Frame layout: command byte, a zero byte, a 24-bit address sent most significant
                // byte first, a zero byte, then 256 data bytes.
                raw_packet[0] = 0x25; //PAGEWRITE
                raw_packet[1] = 0x00;

                //Imposta l'indirizzo
                raw_data = BitConverter.GetBytes(address);
                // On a little-endian machine BitConverter puts the low byte first, so bytes 2, 1,
                // 0 send the address high byte first. For example, 0x012300 becomes 01 23 00, and
                // any bits above 24 are dropped.
                raw_packet[2] = raw_data[2];
                raw_packet[3] = raw_data[1];
                raw_packet[4] = raw_data[0];
                raw_packet[5] = 0;

                // The next 256 file bytes go straight into the frame after the six header bytes.
                progress.DataSource.Read(raw_packet, 6, 256);

                // 1 command + 1 zero + 3 address + 1 zero + 256 data = 262 bytes.
                length = 1 + 1 + 3 + 1 + 256;

                // After COBS encoding the frame holds no zero bytes, which is why a zero byte can
                // end the reply frame read below.
                returnLen = SerialUtils.COBS_Encode(raw_packet, length, encoded_packet);
                progress.Port.Write(encoded_packet, 0, returnLen);

                //CONTROLLA RISPOSTA
                returnLen = 0;
                byteread = 0;
                i1 = 0;
                try
                {
                    // Reads one byte at a time until a zero byte, which is counted in returnLen. A
                    // read that returns no byte tries the same index again.
                    while (true)
                    {
                        byteread = progress.Port.Read(encoded_packet, i1, 1);
                        if (encoded_packet[i1] == 0x00)
                        {
                            returnLen++;
                            break;
                        }
                        if (byteread == 1)
                        {
                            returnLen++;
                            i1++;
                        }
                    }
                    // The decoded reply overwrites the start of raw_packet. Its first byte must be
                    // 0x20 and its third must echo the command code.
                    packetlen = SerialUtils.COBS_Decode(encoded_packet, returnLen, raw_packet);

                    //Controlla risposta se corretta
                    if (raw_packet[0] != 0x20 || raw_packet[2] != 0x25)
                    {
                        // A wrong reply shows a message and the page write fails.
                        MessageBox.Show("Errore sequenza");
                        return false;
                    }
                }
                catch (TimeoutException)
                {
                    // SerialPort.Read throws TimeoutException when ReadTimeout passes without
                    // data.
                    System.Windows.Forms.MessageBox.Show("Errore ricezione!!");
                    return false;
                }

                // DataSent is unchanged at this point; DoWork counts the page only after the busy
                // bit clears.
                progress.Worker.ReportProgress(0, progress);
                return true;
            }
            catch
            {
            }
            // Any other exception, from the file or the port, ends here as a plain false.
            return false;
        }

        /// <summary>
        /// Legge la stato della flash
        /// </summary>
        /// <param name="raw_packet"></param>
        /// <param name="progress"></param>
        /// <returns></returns>
        private bool Send_READSTATUS(byte[] raw_packet, StatusProgressData progress, out bool wip, out bool we)
        {
            int length = 0;
            int byteread = 0;
            int i1 = 0;
            int packetlen = 0;
            int returnLen;
            byte[] encoded_packet = new byte[1024];
            // Both outs stay false on every failure path, because they are set only after a valid
            // reply.
            wip = false;
            we = false;

            //READ STATUS
            try
            {
                // A two-byte command: the code followed by a zero byte.
                raw_packet[0] = 0x22; //READ STATUS
                raw_packet[1] = 0x00;

                length = 1 + 1;

                returnLen = SerialUtils.COBS_Encode(raw_packet, length, encoded_packet);
                progress.Port.Write(encoded_packet, 0, returnLen);

                //CONTROLLO RISPOSTA
                returnLen = 0;
                byteread = 0;
                i1 = 0;
                try
                {
                    while (true)
                    {
                        byteread = progress.Port.Read(encoded_packet, i1, 1);
                        if (encoded_packet[i1] == 0x00)
                        {
                            returnLen++;
                            break;
                        }
                        if (byteread == 1)
                        {
                            returnLen++;
                            i1++;
                        }
                    }
                    // The reply's fourth byte carries the status bits read below.
                    packetlen = SerialUtils.COBS_Decode(encoded_packet, returnLen, raw_packet);

                    //Verifica se il comando è corretto
                    if (raw_packet[0] != 0x20 || raw_packet[2] != 0x22)
                    {
                        MessageBox.Show("Errore sequenza");
                        // A wrong status reply is treated as a failure.
                        return false;
                    }

                    // For example, status 0x03 gives wip and we both true, and 0x02 gives only we.
                    wip = ((raw_packet[3] & 0x01) == 0x01);
                    we = ((raw_packet[3] & 0x02) == 0x02);
                }
                catch (TimeoutException)
                {
                    System.Windows.Forms.MessageBox.Show("Errore ricezione!!");
                    return false;
                }

                // Status polling reports progress on every read, so the panel is refreshed
                // throughout the busy waits.
                progress.Worker.ReportProgress(0, progress);
                return true;

            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Richiede la cancellazione generale della memoria flash
        /// </summary>
        /// <param name="raw_packet"></param>
        /// <param name="progress"></param>
        /// <returns></returns>
        private bool Send_BULKERASE(byte[] raw_packet, StatusProgressData progress)
        {
            int length = 0;
            int byteread = 0;
            int i1 = 0;
            int packetlen = 0;
            int returnLen;
            byte[] encoded_packet = new byte[1024];

            //Send bulk erase command
            try
            {
                // The same two-byte shape as READ STATUS. The reply only acknowledges the command,
                // and completion is seen through the busy bit.
                raw_packet[0] = 0x34; //BULK ERASE
                raw_packet[1] = 0x00;

                length = 1 + 1;

                returnLen = SerialUtils.COBS_Encode(raw_packet, length, encoded_packet);
                progress.Port.Write(encoded_packet, 0, returnLen);

                //Controlla risposta se comando OK
                returnLen = 0;
                byteread = 0;
                i1 = 0;
                try
                {
                    while (true)
                    {
                        byteread = progress.Port.Read(encoded_packet, i1, 1);
                        if (encoded_packet[i1] == 0x00)
                        {
                            returnLen++;
                            break;
                        }
                        if (byteread == 1)
                        {
                            returnLen++;
                            i1++;
                        }
                    }
                    // An acknowledgement must start with 0x20 and echo 0x34 in its third byte.
                    packetlen = SerialUtils.COBS_Decode(encoded_packet, returnLen, raw_packet);

                    //Controlla se risposta corretta
                    if (raw_packet[0] != 0x20 || raw_packet[2] != 0x34)
                    {
                        MessageBox.Show("Errore sequenza");
                        return false;
                    }
                }
                catch (TimeoutException)
                {
                    System.Windows.Forms.MessageBox.Show("Errore ricezione!!");
                    return false;
                }
                // Success is reported here before DoWork starts polling for the end of the erase.
                progress.Worker.ReportProgress(0, progress);
                return true;
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Abilita la scrittura sulla flash
        /// </summary>
        /// <param name="raw_packet"></param>
        /// <param name="progress"></param>
        /// <returns></returns>
        private bool Send_WRITEENABLE(byte[] raw_packet, StatusProgressData progress)
        {
            int length = 0;
            int byteread = 0;
            int i1 = 0;
            int packetlen = 0;
            int returnLen;
            byte[] encoded_packet = new byte[1024];

            try
            {
                // DoWork sends this before the erase and before every page, then confirms it
                // through the status byte's bit 1.
                raw_packet[0] = 0x23; //WRRITE ENABLE
                raw_packet[1] = 0x00;

                length = 1 + 1;

                returnLen = SerialUtils.COBS_Encode(raw_packet, length, encoded_packet);
                progress.Port.Write(encoded_packet, 0, returnLen);

                //Controlla di aver ricevuto il comando
                returnLen = 0;
                byteread = 0;
                i1 = 0;
                try
                {
                    while (true)
                    {
                        byteread = progress.Port.Read(encoded_packet, i1, 1);
                        if (encoded_packet[i1] == 0x00)
                        {
                            returnLen++;
                            break;
                        }
                        if (byteread == 1)
                        {
                            returnLen++;
                            i1++;
                        }
                    }
                    // Only the echo is checked here; the write-enable bit itself is read by a
                    // separate status request.
                    packetlen = SerialUtils.COBS_Decode(encoded_packet, returnLen, raw_packet);

                    //Controlla risposta se corretta
                    if (raw_packet[0] != 0x20 || raw_packet[2] != 0x23)
                    {
                        MessageBox.Show("Errore sequenza");
                        return false;
                    }
                }
                catch (TimeoutException)
                {
                    System.Windows.Forms.MessageBox.Show("Errore ricezione!!");
                    return false;
                }
                progress.Worker.ReportProgress(0, progress);
                return true;
            }
            catch
            {
            }

            // Exceptions other than a read timeout, such as a port write failure, end here as
            // false.
            return false;
        }

    }
}
