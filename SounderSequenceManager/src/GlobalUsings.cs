// The shared classes (WaveFile, VADBackgroundWorker, StatusProgressData, SerialUtils,
// globaldatatype) keep FireGeniusPro's namespace.
global using FireGeniusPro;
