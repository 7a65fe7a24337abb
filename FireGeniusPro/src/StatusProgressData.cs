using System;
using System.ComponentModel;
using System.IO.Ports;
using System.Diagnostics;
using System.Windows.Forms;

namespace FireGeniusPro
{
    /// <summary>
    /// Classe di appoggio per il trasferimento delle informazioni sullo stato
    /// del trasferimento
    /// </summary>
    public class StatusProgressData
    {
        /// <summary>
        /// One instance is shared between the worker thread and the UI thread; the worker updates
        /// DataSent and Message and the ProgressChanged handler reads them.
        /// </summary>
        public BackgroundWorker Worker;
        public int DataSent;
        public int TotalData;
        public Stopwatch Watch;
        public System.IO.FileStream DataSource;
        public string Message;
        public int Block;
        public UInt32 FileSystemLenght;
        public SerialPort Port;
        public string RawFileName;
        // A ToolStripProgressBar (FireGeniusPro) or a ProgressControl (SounderSequenceManager):
        // dynamic, so this class holds no WPF type and loads under Mono.
        public dynamic ProgressPanel;
    }
}
