// StringheFunct, FileSystem, UserControl1 and the upload worker live in SounderSequenceManager.
global using SounderSequenceManager;
// One class for each pair of names; the nested types of the data model are used unqualified.
global using AnchiseGeneral = FireGeniusPro.DrasaliaGeneral;
global using DrasaliaFunction = FireGeniusPro.AnchiseFunction;
global using AnchiseSerialTcpSetting = FireGeniusPro.DrasaliaSerialTcpSetting;
global using static FireGeniusPro.DrasaliaGeneral;
// One class for each pair of names: the comm class and the channel.
global using DrasaliaComm = FireGeniusPro.AnchiseComm;
global using AnchiseChannel = FireGeniusPro.DrasaliaChannel;
