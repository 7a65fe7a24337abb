// StringheFunct, FileSystem, UserControl1 and the upload worker live in SounderSequenceManager.
global using SounderSequenceManager;
