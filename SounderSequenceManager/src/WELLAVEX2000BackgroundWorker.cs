/*
 * Copies a file over a serial port into one 8 MiB flash block of a device, on a BackgroundWorker
 * so the caller's thread stays free. StartTransfer hands the shared StatusProgressData to DoWork.
 * DoWork erases the block sector by sector, writes the file in 256-byte chunks and reads each
 * chunk back to compare it, then stores marker and length records with Write_Memory. Each device
 * call builds a header with CRCs, COBS-encodes it, sends it with a trailing zero, reads a reply up
 * to a zero byte and checks the reply's CRC. ProgressChanged and RunWorkerCompleted update
 * whichever progress control the constructor received.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO.Ports;
using System.IO;

namespace SounderSequenceManager
{
	public class WELLAVEX2000BackgroundWorker : BackgroundWorker
	{
		/// <summary>
		/// One StatusProgressData is shared by the UI methods and DoWork. RunWorkerAsync passes
		/// this same instance as the argument, so `par` in DoWork and this field are one object.
		/// </summary>
		protected StatusProgressData mProgressData;

		/// <summary>
		/// FireGeniusPro's flavour: progress on the main window's status bar, started with
		/// StartTransfer(block, length). The same transfer as the WPF flavour below.
		/// </summary>
		public WELLAVEX2000BackgroundWorker(SerialPort port, string filename, System.Windows.Forms.ToolStripProgressBar bar)
			: this((object)bar, port, filename)
		{
		}

		/// <summary>
		/// panel is the WPF ProgressControl (SounderSequenceManager) or, through the constructor
		/// above, a ToolStripProgressBar.
		/// </summary>
		public WELLAVEX2000BackgroundWorker(object panel, SerialPort port, string filename)
		{
			// Wires the three worker events and fills the shared progress state. The panel is kept
			// as object and is later told apart from a ToolStripProgressBar with `is` checks in
			// ProgressChanged and RunWorkerCompleted.
			mProgressData = new StatusProgressData();
			this.WorkerReportsProgress = true;
			this.DoWork += new DoWorkEventHandler(Wellavex2000Task_DoWork);
			this.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Wellavex2000Task_RunWorkerCompleted);
			this.ProgressChanged += new ProgressChangedEventHandler(Wellavex2000Task_ProgressChanged);
			this.WorkerSupportsCancellation = true;
			mProgressData = new StatusProgressData();
			mProgressData.Watch = new Stopwatch();
			mProgressData.DataSent = 0;
			mProgressData.Port = port;
			mProgressData.RawFileName = filename;
			mProgressData.ProgressPanel = panel;
			mProgressData.Worker = this;
		}

		/// <summary>
		/// Sets the bar range to the 8 MiB block size and starts the stopwatch before
		/// RunWorkerAsync. This overload leaves Block at its default, so DoWork targets whatever
		/// Block already holds.
		/// </summary>
		public void StartTransfer()
		{
			mProgressData.ProgressPanel.StatusProgressBar.Minimum = 0;
			mProgressData.ProgressPanel.StatusProgressBar.Maximum = 1024 * 1024 * 8;
			mProgressData.ProgressPanel.StatusProgressBar.Value = 0;
			mProgressData.ProgressPanel.PercentageLabel.Content = "0B / 0B";
			mProgressData.Watch.Start();
			this.RunWorkerAsync(mProgressData);
		}

		/// <summary>
		/// Writes the image into flash block `block` (0 sounder, 1 HUSH) and records `length` as
		/// the file system length; the bar shows from here until the transfer ends.
		/// </summary>
		public void StartTransfer(int block, uint length)
		{
			// Block picks the flash region: DoWork starts erasing and writing at Block * 8 MiB.
			// For example, Block 1 starts at 8388608 (0x800000). FileSystemLenght is only used
			// after all data is written, in the length record.
			mProgressData.Block = block;
			mProgressData.FileSystemLenght = length;
			mProgressData.ProgressPanel.Minimum = 0;
			mProgressData.ProgressPanel.Maximum = 1024 * 1024 * 8;
			mProgressData.ProgressPanel.Value = 0;
			mProgressData.ProgressPanel.Visible = true;
			mProgressData.Watch.Start();
			this.RunWorkerAsync(mProgressData);
		}

		/// <summary>
		/// CancelAsync only sets CancellationPending. DoWork checks that flag before erasing and
		/// before each 256-byte write, so a request made during the erase loop takes effect once
		/// writing starts.
		/// </summary>
		public void StopTransfer()
		{
			if (IsBusy)
			{
				this.CancelAsync();
			}
		}

		/// <summary>
		/// Raised on the thread that called RunWorkerAsync. A ToolStripProgressBar gets only the
		/// byte count, so error messages are not shown there; the other panel also gets elapsed
		/// time, the message and a byte counter.
		/// </summary>
		void Wellavex2000Task_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
		    double msec = 0;
		    StatusProgressData res = e.UserState as StatusProgressData;
            msec = res.Watch.ElapsedMilliseconds;
			if (res.ProgressPanel is System.Windows.Forms.ToolStripProgressBar)
			{
				res.ProgressPanel.Value = res.DataSent;
				return;
			}

			// Worked example: 3725000 ms gives h = 1, m = 62 % 60 = 2, s = 3725 % 60 = 5, shown as
			// "1h:02m:05s".
			int h = (int) ((msec / 1000) / 60) / 60;
			int m = (int) ((msec / 1000 / 60) % 60);
			int s = ((int) (msec / 1000)) % 60;
			res.ProgressPanel.TimeDurationTextBox.Text = (h) + ("h:") + (m.ToString("D2")) + ("m:") + (s.ToString("D2")) + ("s");
			res.ProgressPanel.ProgressMessageLabel.Content = res.Message;
			// Update progress bars
			var blockLen = (1024 * 1024 * 8);
			res.ProgressPanel.StatusProgressBar.Value = res.DataSent;
			res.ProgressPanel.PercentageLabel.Content = res.DataSent + ("B / ") + (blockLen) + ("B");
		}

		/// <summary>
		/// Runs after DoWork returns, throws or is cancelled. It stops the clock and hides or
		/// resets the bar. DataSource is closed again here, because DoWork leaves it set even after
		/// closing it itself.
		/// </summary>
		void Wellavex2000Task_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			mProgressData.Watch.Stop();
			// FireGeniusPro's main window gives its toolbar back when the bar is hidden.
			if (mProgressData.ProgressPanel is System.Windows.Forms.ToolStripProgressBar)
				mProgressData.ProgressPanel.Visible = false;
			else
			mProgressData.ProgressPanel.StatusProgressBar.Value = 0;
			if (mProgressData.DataSource != null)
				mProgressData.DataSource.Close();
		}

        /// <summary>
        /// The sequence is: erase 128 sectors of 64 KiB, polling until each is done, then write and
        /// read back 256 bytes at a time until 8 MiB have gone. Last, block 0 or 1 gets its marker
        /// and length records. Every error path closes the file and the port and throws. The catch
        /// below turns that throw into a message and a cancelled result.
        /// </summary>
        void Wellavex2000Task_DoWork(object sender, DoWorkEventArgs e)
        {
            // receives raw file path to be uploaded and starting position
            BackgroundWorker worker = sender as BackgroundWorker;
            StatusProgressData par = e.Argument as StatusProgressData;

            int ret;

            // Bytes still to write in the block: 8388608 / 256 = 32768 write-and-verify rounds.
            var left = 1024 * 1024 * 8;
            const int cblen = 1024 * 1024 * 8;
            // Device address of the next 256-byte chunk. It advances only after a chunk reads back
            // identical.
            var blen = par.Block * cblen;

            // Only the first 256 bytes of each buffer are used per round.
            var buf = new byte[2048];
            var buf_rd = new byte[400];

            // Opened before the try, so a missing or locked file throws out of DoWork to
            // RunWorkerCompleted rather than into the catch below.
            par.DataSource = File.OpenRead(par.RawFileName);
            try
            {
                // Verify cancellation
                if (worker.CancellationPending)
                {
                    par.DataSource.Close();
                    par.Port.Close();
                    e.Cancel = true;
                    return;
                }
                // First sector address: block start, stepped by 64 KiB per erase.
                var baddr = 1024 * 1024 * 8 * par.Block;

                for (var i = 0; i < 128; i++)
                {
                    // Sends an erase with kind 4. -1 means a send, receive or CRC failure.
                    ret = Sector_Erase(baddr, par.Port);
                    if (ret == -1)
                    {
                        par.DataSource.Close();
                        par.Port.Close();
                        throw new Exception(("Error Serial port 1!"));
                    }

                    var bytesResult = new byte[10];

                    // Polls with a zero-length Read_Data until the reply's status byte (res[13])
                    // is 0, which returns 1. A nonzero status returns 0 and the loop polls again.
                    // Progress is reported on each poll so the elapsed time keeps moving.
                    while (true)
                    {
                        par.Worker.ReportProgress(0, par);
                        ret = Read_Data(bytesResult, 0, 0, par.Port);
                        if (ret == 1)
                        {
                            break;
                        }
                        else if (ret == 0)
                        {
                            continue;
                        }
                        else
                        {
                            par.DataSource.Close();
                            par.Port.Close();
                            throw new Exception(("Error Serial port 2!"));
                        }
                    }
                    // 128 sectors of 64 KiB make exactly 8 MiB, so this test and the for limit end
                    // the loop together. For Block 0, baddr reaches 8388608 after the 128th
                    // sector.
                    baddr += (1024 * 64); // 64 Kyte pro smaz sektor (128)
                    if ((baddr - (par.Block * cblen)) >= cblen)
                        break;
                }

                // write blocks 0 & 1
                while (true)
                {
                    // Verify cancellation
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        par.DataSource.Close();
                        par.Port.Close();
                        return;
                    }

                    // Write file data 256 Bytes per block
                    par.DataSource.Read(buf, 0, 256);
                    ret = Write_Data(buf, 256, blen, (byte) 1, par.Port);
                    
                    // A reply of 0 (status byte nonzero) skips the read-back and goes on to the
                    // next round.
                    if (ret >= 0)
                    {
                        while (true)
                        {
                            // Read Data for verification
                            ret = Read_Data(buf_rd, 256, blen, par.Port);
                            if (ret == -1)
                            {
                                par.DataSource.Close();
                                par.Port.Close();
                                throw new Exception(("Error Serial port 3!"));
                            }
                            else if (ret == 1)
                            {
                                // Verify Data
                                for (var i = 0; i < 256; i++)
                                {
                                    // Any byte that differs between buf and buf_rd aborts the
                                    // whole transfer.
                                    if (buf_rd[i] != buf[i])
                                    {
                                        par.DataSource.Close();
                                        par.Port.Close();
                                        throw new Exception(("Data error!"));
                                    }
                                }
                                // Advances the device address, the remaining count and the
                                // progress total together, only after a verified chunk.
                                blen += 256;
                                left -= 256;
                                par.DataSent += 256;
                                par.Worker.ReportProgress(0, par);
                                break;
                            }
                            else if (ret == 0)
                                continue;

                        }
                    }
                    else if (ret == -1)
                    {
                        par.DataSource.Close();
                        par.Port.Close();
                        throw new Exception(("Error Serial port 4!"));
                    }
                    // Keeps looping until all 8 MiB are written; only then are the block records
                    // stored below.
                    if (left > 0)
                        continue;
                    byte[] data = null;
                    // Block 0 stores "FSOK" at 1 MiB (1048576) and block 1 stores "HUSH" at 1 MiB
                    // + 4. Both then write an 8-byte record at 1 MiB + 16: 0xAA, three zeros, then
                    // the four bytes of FileSystemLenght in BitConverter's byte order.
                    // mProgressData is the same object as par.
                    if (par.Block == 0)
                    {
                        // write block verify block 0
                        data = System.Text.Encoding.ASCII.GetBytes("FSOK");
                        if (Write_Memory(data, 4, (1024 * 1024), par.Port) == -1)
                            throw new Exception(("Error Serial port 5!"));
                        data = new byte[8];
                        // Write FS lenght
                        var fslen = BitConverter.GetBytes(mProgressData.FileSystemLenght);
                        data[0] = 0xAA;
                        data[1] = 0;
                        data[2] = 0;
                        data[3] = 0;
                        Array.Copy(fslen, 0, data, 4, 4);
                        if (Write_Memory(data, 8, (1024 * 1024 + 16), par.Port) == -1)
                            throw new Exception(("Error Serial port 5!"));
                    }
                    else if (par.Block == 1)
                    {
                        // write block verify block 1
                        data = System.Text.Encoding.ASCII.GetBytes("HUSH");
                        if (Write_Memory(data, 4, (1024 * 1024 + 4), par.Port) == -1)
                            throw new Exception(("Error Serial port 5!"));
                        data = new byte[8];
                        // Write FS lenght
                        var fslen = BitConverter.GetBytes(mProgressData.FileSystemLenght);
                        data[0] = 0xAA;
                        data[1] = 0;
                        data[2] = 0;
                        data[3] = 0;
                        Array.Copy(fslen, 0, data, 4, 4);
                        if (Write_Memory(data, 8, (1024 * 1024 + 16), par.Port) == -1)
                            throw new Exception(("Error Serial port 5!"));
                    }

                    // The message is set before the return, but nothing reports it from this path.
                    par.Message = "Writing completed!";
                    e.Result = par;
                    par.DataSource.Close();
                    par.Port.Close();
                    return;
                }
            }
            catch (Exception ex)
            {
                // Any failure above ends up here. The progress count is cleared, the exception
                // text becomes the message, and one last report shows it before the run is marked
                // cancelled.
                par.DataSource.Close();
                par.Port.Close();
                par.DataSent = 0;

                par.Message = ex.Message;
                worker.ReportProgress(0, par);

                e.Cancel = true;
            }
        }

		/// <summary>
		/// Command 0x02 frame: bytes 7-8 hold the length and bytes 9-12 the address, both low byte
		/// first. Byte 13 is the CRC of bytes 0-12, followed by the payload and a CRC over the
		/// payload. For example, len 8 at 1048592 gives bytes 7-8 = 08 00 and bytes 9-12 = 10 00 10
		/// 00. Returns 1 if the reply's byte 14 matches the CRC of its bytes 0-13, otherwise -1.
		/// </summary>
		public static int Write_Memory(byte[] data, int len, int address, SerialPort port)
		{
			byte[] buf = new byte[2048];
			byte[] res = new byte[2048];
			int buflen = 0;
			int enclen = 0;
			int addr = address;
			int length = len;

			res[0] = 0x02;
			res[1] = 0;
			res[2] = 0;
			res[3] = 0;
			res[4] = 0xFF;
			res[5] = 0xFF;
			res[6] = 0xFF;
			res[7] = (byte)(length & 0xFF);
			res[8] = (byte)((length & 0xFF00) >> 8);
			res[9] = (byte)(addr & 0xFF);
			res[10] = (byte)((addr & 0xFF00) >> 8);
			res[11] = (byte)((addr & 0xFF0000) >> 16);
			res[12] = (byte)((addr & 0xFF000000) >> 24);

			res[13] = SerialUtils.CalculateCrc(res, 0, 13);
			for (var i = 0; i < length; i++)
			{
				res[(14 + i)] = data[i];
			}
			// Payload CRC sits right after the data. The frame is 14 header bytes + len + 1,
			// giving buflen 23 for len 8.
			res[(14 + length)] = SerialUtils.CalculateCrc(res, 14, length);
			buflen = (14 + length + 1);

			// COBS removes zero bytes from the frame, so the single 0x00 sent after it can mark
			// the end of the frame.
			enclen = SerialUtils.COBS_Encode(res, buflen, buf);
			buf[enclen + 1] = 0x0;

            try
            {
                port.Write(buf, 0, enclen + 1);
            }
            catch
            {
                return -1;
            }
			
            // Reads one byte at a time until a zero byte. `read` counts every byte, including the
            // terminator, and that count is passed to COBS_Decode. A read exception, such as a
            // timeout, returns -1.
            int i2 = 0;
			int read = 0;
            try
            {
                while (true)
                {
                    port.Read(buf, i2, 1);
                    read++;
                    if (buf[i2] == 0x0)
                    {
                        break;
                    }
                    i2++;
                }
            }
            catch
            {
                return -1;
            }

			var declen = SerialUtils.COBS_Decode(buf, read, res);
            if (res[14]!=SerialUtils.CalculateCrc(res, 0, 14))
                return -1;
            return 1;
		}

		/// <summary>
		/// Same header layout as Write_Memory with command 0x01 and no payload. The reply's length
		/// comes from its bytes 7-8 via BitConverter.ToUInt16, its data starts at byte 14 and a CRC
		/// follows. On success `data` gets a copy of those bytes and 1 is returned; otherwise data
		/// stays null and -1 is returned.
		/// </summary>
		public static int Read_Memory(int address, int len, out byte[] data, SerialPort port)
		{
			byte[] buf = new byte[2048];
			byte[] res = new byte[2048];
			int buflen = 0;
			int enclen = 0;
			int addr = address;
			int length = len;
			data = null;
			res[0] = 0x01;
			res[1] = 0;
			res[2] = 0;
			res[3] = 0;
			res[4] = 0xFF;
			res[5] = 0xFF;
			res[6] = 0xFF;
			res[7] = (byte)(length & 0xFF);
			res[8] = (byte)((length & 0xFF00) >> 8);
			res[9] = (byte)(addr & 0xFF);
			res[10] = (byte)((addr & 0xFF00) >> 8);
			res[11] = (byte)((addr & 0xFF0000) >> 16);
			res[12] = (byte)((addr & 0xFF000000) >> 24);

			res[13] = SerialUtils.CalculateCrc(res, 0, 13);
			enclen = SerialUtils.COBS_Encode(res, 14, buf);
			buf[enclen + 1] = 0x0;
            
            try
            {
                port.Write(buf, 0, enclen + 1);
            }
            catch
            {
                return -1;
            }

            int i = 0;
			int read = 0;
            try
            {
                while (true)
                {
                    port.Read(buf, i, 1);
                    read++;
                    if (buf[i] == 0x0)
                    {
                        break;
                    }
                    i++;
                }
            }
            catch
            {
                return -1;
            }
			
            var declen = SerialUtils.COBS_Decode(buf, read, res);
            // The reply's own length field decides how much is copied, not the requested len.
            int length2 = BitConverter.ToUInt16(res, 7);
            
			if (res[14 + length2] == SerialUtils.CalculateCrc(res, 14, length2))
			{
				data = new byte[length2];
				Array.Copy(res, 14, data, 0, length2);
				return 1;
			}
			return -1;
				
		}

		/// <summary>
		/// Command 0x21 frame with the extra kind byte at 13, so the header CRC moves to byte 14
		/// and the payload starts at 15. For len 256 the frame is 14 + 256 + 2 = 272 bytes before
		/// COBS. DoWork sends kind 1 here.
		/// </summary>
		protected static int Write_Data(byte[] data, int len, int address, byte kind, SerialPort port)
		{
			byte[] buf = new byte[2048];
			byte[] res = new byte[2048];
			int buflen = 0;
			int enclen = 0;
			int addr = address;
			int length = len;

			res[0] = 0x21;
			res[1] = 0;
			res[2] = 0;
			res[3] = 0;
			res[4] = 0xFF;
			res[5] = 0xFF;
			res[6] = 0xFF;
			res[7] = (byte)(length & 0xFF);
			res[8] = (byte)((length & 0xFF00) >> 8);
			res[9] = (byte)(addr & 0xFF);
			res[10] = (byte)((addr & 0xFF00) >> 8);
			res[11] = (byte)((addr & 0xFF0000) >> 16);
			res[12] = (byte)((addr & 0xFF000000) >> 24);
			res[13] = kind;
			res[14] = SerialUtils.CalculateCrc(res, 0, 14);
			for (int i = 0; i < length; i++)
			{
				res[15 + i] = data[i];
			}
			res[15 + length] = SerialUtils.CalculateCrc(res, 15, length);
			buflen = (14 + length + 1 + 1);

			enclen = SerialUtils.COBS_Encode(res, buflen, buf);
			buf[enclen + 1] = 0x0;

            try
            {
                port.Write(buf, 0, enclen + 1);
            }
            catch
            {
                return -1;
            }

            int i2 = 0;
			int read = 0;
            try
            {
                while (true)
                {
                    port.Read(buf, i2, 1);
                    read++;
                    if (buf[i2] == 0x0)
                    {
                        break;
                    }
                    i2++;
                }
            }
            catch
            {
                return -1;
            }

            var declen = SerialUtils.COBS_Decode(buf, read, res);

            // -1 for a failed send, receive or header CRC; 0 when the reply's status byte 13 is
            // nonzero; 1 when it is 0.
            if (res[14] != SerialUtils.CalculateCrc(res, 0, 14))
                return -1;
            if (res[13] >= 1)
                return 0;
            return 1;
		}

		/// <summary>
		/// The same 0x21 frame as Write_Data with kind 2, zero length and zero address. It has no
		/// payload, so the 15 header bytes are the whole frame. Reply handling matches Write_Data,
		/// except that a receive failure also closes the port.
		/// </summary>
		public static int Bulk_Erase(SerialPort port)
		{
			byte[] buf = new byte[2048];
			byte[] res = new byte[2048];
			int buflen = 0;
			int enclen = 0;

			res[0] = 0x21;
			res[1] = 0;
			res[2] = 0;
			res[3] = 0;
			res[4] = 0xFF;
			res[5] = 0xFF;
			res[6] = 0xFF;
			res[7] = (byte)(0);
			res[8] = (byte)((0));
			res[9] = (byte)(0);
			res[10] = (byte)(0);
			res[11] = (byte)(0);
			res[12] = (byte)(0);
			res[13] = (byte)(2);
			res[14] = SerialUtils.CalculateCrc(res, 0, 14);

			buflen = 15;

			enclen = SerialUtils.COBS_Encode(res, buflen, buf);
			buf[(enclen + 1)] = 0x0;

            try
            {
                port.Write(buf, 0, enclen + 1);
            }
            catch
            {
                return -1;
            }

            int i = 0;
			int read = 0;
            try
            {
                while (true)
                {
                    port.Read(buf, i, 1);
                    read++;
                    if (buf[i] == 0x0)
                    {
                        break;
                    }
                    i++;
                }
            }
            catch
            {
                port.Close();
                return -1;
            }

			var declen = SerialUtils.COBS_Decode(buf, read, res);

            if (res[14] != SerialUtils.CalculateCrc(res, 0, 14))
                return -1;
            if (res[13] >= 1)
                return 0;
            return 1;
		}

		/// <summary>
		/// Kind 4 with only the address filled in. DoWork sends one per 64 KiB step and then polls
		/// with Read_Data until the device's status byte reads 0. A receive failure closes the
		/// port, so DoWork's close that follows acts on an already closed port.
		/// </summary>
		public static int Sector_Erase(int start_address, SerialPort port)
		{
			byte[] buf = new byte[2048];
			byte[] res = new byte[2048];
			int buflen = 0;
			int enclen = 0;

			res[0] = 0x21;
			res[1] = 0;
			res[2] = 0;
			res[3] = 0;
			res[4] = 0xFF;
			res[5] = 0xFF;
			res[6] = 0xFF;
			res[7] = (byte)(0);
			res[8] = (byte)((0));
			res[9] = (byte)(start_address & 0xFF);
			res[10] = (byte)((start_address & 0xFF00) >> 8);
			res[11] = (byte)((start_address & 0xFF0000) >> 16);
			res[12] = (byte)((start_address & 0xFF000000) >> 24);
			res[13] = (byte)(4);
			res[14] = SerialUtils.CalculateCrc(res, 0, 14);

		    buflen = 15;

			enclen = SerialUtils.COBS_Encode(res, buflen, buf);
			buf[(enclen + 1)] = 0x0;

            try
            {
                port.Write(buf, 0, enclen + 1);
            }
            catch
            {
                return -1;
            }

            int i = 0;
			int read = 0;
            try
            {
                while (true)
                {
                    port.Read(buf, i, 1);
                    read++;
                    if (buf[i] == 0x0)
                    {
                        break;
                    }
                    i++;
                }
            }
            catch
            {
                port.Close();
                return -1;
            }

			var declen = SerialUtils.COBS_Decode(buf, read, res);

            if (res[14] != SerialUtils.CalculateCrc(res, 0, 14))
                return -1;
            if (res[13] >= 1)
                return 0;
            return 1;
		}

        /// <summary>
        /// Command 0x20, kind 0, with len bytes requested from address. Returns -1 on a failed
        /// send, receive or header CRC, and 0 when status byte 13 is nonzero. It returns 1 when
        /// status is 0 and the payload CRC at 15 + len matches, after copying len bytes from offset
        /// 15 into data. With len 0 it works as a status poll, and data is not touched.
        /// </summary>
        public static int Read_Data(byte[] data, int len, int address, SerialPort port)
        {
            byte[] buf = new byte[2048];
            byte[] res = new byte[2048];
            int buflen = 0;
            int enclen = 0;
            int addr = address;
            int length = len;

            res[0] = 0x20;
            res[1] = 0;
            res[2] = 0;
            res[3] = 0;
            res[4] = 0xFF;
            res[5] = 0xFF;
            res[6] = 0xFF;
            res[7] = (byte)(length & 0xFF);
            res[8] = (byte)((length & 0xFF00) >> 8);
            res[9] = (byte)(addr & 0xFF);
            res[10] = (byte)((addr & 0xFF00) >> 8);
            res[11] = (byte)((addr & 0xFF0000) >> 16);
            res[12] = (byte)((addr & 0xFF000000) >> 24);
            res[13] = (byte)(0);
            res[14] = SerialUtils.CalculateCrc(res, 0, 14);

            buflen = 15;

            enclen = SerialUtils.COBS_Encode(res, buflen, buf);
            res[enclen + 1] = 0x0;

            try
            {
                port.Write(buf, 0, enclen + 1);
            }
            catch (Exception)
            {
                return -1;
            }

            int i = 0;
            int read = 0;
            try
            {
                while (true)
                {
                    port.Read(buf, i, 1);
                    read++;
                    if (buf[i] == 0x0)
                    {
                        break;
                    }
                    i++;
                }
            }
            catch (Exception)
            {

                return -1;
            }

            var declen = SerialUtils.COBS_Decode(buf, read, res);

            if (res[14] == SerialUtils.CalculateCrc(res, 0, 14))
            {
                if (res[13] >= 1)
                    return 0;
                // Uses the caller's len, not the reply's length field, to find the payload CRC.
                if (res[15 + len] == SerialUtils.CalculateCrc(res, 15, len))
                {
                    Array.Copy(res, 15, data, 0, len);
                    return 1;
                }
            }
            return -1;
        }

		
	}
}
