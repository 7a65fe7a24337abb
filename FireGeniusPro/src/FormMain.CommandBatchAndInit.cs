/*
 * Sends a batch of commands to one loop of the node at LanCluster[A[0]].Nodo[A[1]] and polls for
 * each result. Values go into and come out of the shared _Ram_Globale model. initDevice must have
 * sized the per-loop arrays and the PassingCmd buffers before LeggiWELLAVEX runs, because each
 * command is staged in PassingCmd[loop] before _Comm.Write sends it. After a successful read-type
 * command, LeggiWELLAVEX calls initVarius to clear the Various buffers before read_Varius refills
 * them. Progress is shown on the caller's ProgressBar and on the form's tsPB and tsInfo1.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using NAudio.Wave;
using CrystalDecisions.CrystalReports.Engine;
using System.Data.SqlClient;

namespace FireGeniusPro
{
	public partial class FormMain : Form
		{

			/// <summary>
			/// Runs each entry of tipoLettura as one command, in order, on the same open
			/// connection. It returns true once any command ends with Status 3; later failures do
			/// not reset this. It returns false if the port cannot be opened, no command reaches
			/// Status 3, or an exception occurs. Data supplies one byte for each type-15 entry,
			/// consumed in order.
			/// </summary>
			public bool LeggiWELLAVEX(ushort[] tipoLettura,
			                      byte loop,
			                      byte point,
			                      byte IlpCmd,
			                      byte[] AdressF,
			                      byte ByLoopCmd,
			                      byte[] Data,
			                      ref ProgressBar pb)
			{
				AssegnaSeriale();
				Boolean RitornoF = false;
				try
				{
					if(!backWorker)
						Cursor = Cursors.WaitCursor;
					// Copies the connection settings of the selected node's channel into
					// _Comm._myCanale, so that _Comm.open() uses them.
					_Comm._myCanale.IPAddress = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].IPAddress;
					_Comm._myCanale.SerialeLocale.NumPorta = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].SerialeLocale.NumPorta;
					_Comm._myCanale.hornetGateway = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].hornetGateway;
					_Comm._myCanale.TipoComm = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].TipoComm;
					_Comm._myCanale.SerialeLocale = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].SerialeLocale;
					_Comm._myCanale.FirmwareVer = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].FirmwareVer;
					_Comm._myCanale.MaxTent = 3;
					_Comm._myCanale.MaxTent = 3;
					// A negative result from open() skips the whole batch, so RitornoF stays
					// false.
					if(!(_Comm.open() < 0))
					{
						int z = 0;
						for(int w=0; w < tipoLettura.Length; w++)
						{
							TimeSpan span = default(TimeSpan);
							span = DateTime.Now - _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].Panel.LastCommand;
							// After more than 300 seconds without a command, _Comm.Pilotaggio runs
							// first. If bit 1 of Panel.Ready is then clear, a modal FormSeriali
							// blocks until it closes.
							if(span.TotalSeconds > 300D)
							{
								byte ActLevCount = 0;
								_Comm.Pilotaggio(ref _Ram_Globale, 0, 255, Convert.ToByte(A[0]), Convert.ToByte(A[1]), false, false, 0, ActLevCount);
								if(!DrasaliaFunction.IsBitSet(_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].Panel.Ready, 1))
								{
									if((tipoLettura[w] == 3) || (tipoLettura[w] == 2))
									{
										var mForm = new FormSeriali(ref _Ram_Globale, 1, this);
										mForm.tempoStab=60; mForm.ShowDialog();
									}
									else
									{
										var mForm = new FormSeriali(ref _Ram_Globale, 1, this);
										// The wait scales with NumDEvice(). For example, 100 gives
										// 25. Convert.ToInt32 rounds halves to even, so 10 gives
										// 2.5, which becomes 2.
										int xy= Convert.ToInt32(0.25*NumDEvice());
										if(xy<0)xy=1;
										mForm.tempoStab=xy;
										mForm.ShowDialog();
									}
								}
							}
							// Stamping LastCommand on every command means later entries in the
							// same batch normally skip the 300-second check.
							_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].Panel.LastCommand = DateTime.Now;
							byte LoopSel = 0;
							bool RitornoOk = false;
							// PassingCmd is indexed by loop, and initDevice gives it two entries,
							// so loop must be 0 or 1. Status is reset to 0 so the polling below
							// only sees the reply to this command.
							_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Status = 0;
							_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Command = tipoLettura[w];
							// Bit 0 of PassingOptions.Loop is set when loop is nonzero, and bit 1
							// when IlpCmd is nonzero.
							_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].PassingOptions.Loop = DrasaliaFunction.SetBit(_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].PassingOptions.Loop, 0, Convert.ToBoolean(loop));
							_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].PassingOptions.Loop = DrasaliaFunction.SetBit(_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].PassingOptions.Loop, 1, Convert.ToBoolean(IlpCmd));
							// By default the address is point followed by three 255 bytes.
							_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Address[0] = point;
							_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Address[1] = 255;
							_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Address[2] = 255;
							_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Address[3] = 255;
							// AdressF[0] is always read. When it is not 255, all four bytes are
							// taken from AdressF, so it then needs at least four elements.
							if(!(AdressF[0] == 255))
							{
								_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Address[0] = AdressF[0];
								_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Address[1] = AdressF[1];
								_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Address[2] = AdressF[2];
								_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Address[3] = AdressF[3];
							}
							// Address and NumByte depend on the device type. Types 1 and 2 use
							// 0x40 bytes, with type 2 also moving to 0x105D. Any other type uses
							// 0x80 bytes. For point 0 or 255, NumByte is not set here and keeps
							// its previous value.
							_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Bytes.ByMemory.Address = 0x1025;
							if(point != 0)
							{
								if(point != 255)
								{
									if(_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].LoopPrg[loop].Device[point].CommonLinePrg.Type == 0x01)
										_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Bytes.ByMemory.NumByte = 0x40;
									else if(_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].LoopPrg[loop].Device[point].CommonLinePrg.Type == 0x02)
									{
										_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Bytes.ByMemory.Address = 0x105D;
										_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Bytes.ByMemory.NumByte = 0x40;
									}
									else if(_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].LoopPrg[loop].Device[point].CommonLinePrg.Type == 0x03)
										_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Bytes.ByMemory.NumByte = 0x80;
									else
										_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Bytes.ByMemory.NumByte = 0x80;
								}
							}
							// Data[0] carries the parameter for the command type. Type 1 sends the
							// point. Types 11, 24, 22, 23 and 21 send the value currently stored
							// for that device.
							byte Nbyte = 0;
							if(tipoLettura[w] == 1)
							{
								_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Bytes.ByMemory.Data[0] = (byte)point;
							}
							else if(tipoLettura[w] == 11)
							{
								_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Bytes.ByMemory.Data[0] = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].LoopPrg[loop].Device[point].CommonLinePrg.OPERATING_MODE;
							}
							else if(tipoLettura[w] == 24)
							{
								_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Bytes.ByMemory.Data[0] = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].LoopPrg[loop].Device[point].CommonLinePrg.DETECTING_MODE;
							}
							else if(tipoLettura[w] == 22)
							{
								_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Bytes.ByMemory.Data[0] = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].LoopPrg[loop].Device[point].CommonLinePrg.EWSensitivity;
							}
							else if(tipoLettura[w] == 23)
							{
								_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Bytes.ByMemory.Data[0] = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].LoopPrg[loop].Device[point].CommonLinePrg.EW2Sensitivity;
							}
							else if(tipoLettura[w] == 21)
							{
								_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Bytes.ByMemory.Data[0] = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].LoopPrg[loop].Device[point].CommonLinePrg.Verification_OFF_Time;
							}
							else if(tipoLettura[w] == 15)
							{
								// Nbyte is captured from the old Data[0] before the buffer is
								// replaced with a fresh zeroed 128-byte array.
								Nbyte = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Bytes.ByMemory.Data[0];
								_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Bytes.ByMemory.Data = new byte[128];
								// z advances only for type 15, so the n-th type-15 entry uses
								// Data[n-1].
								_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Bytes.ByMemory.Data[0] = Data[z]; z++;
							}
							else if(tipoLettura[w] == 17)
							{
								// For type 17, the old Data[0] in Nbyte later picks which device
								// field receives the reply byte.
								Nbyte = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Bytes.ByMemory.Data[0];
								_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Bytes.ByMemory.Data = new byte[128];
							}
							// If the write fails, the else branch below breaks out of the batch.
							// The remaining commands are then skipped, but the connection is still
							// closed.
							RitornoOk = _Comm.Write(RW.write, ref _Ram_Globale, ref tsPB, LoopSel, loop, 0x00, Convert.ToByte(A[0]), Convert.ToByte(A[1]), 0, ref tsInfo1, ByLoopCmd);
							if(RitornoOk)
							{
								bool findPK = true;
								int xCont = 0;
								int Cont = 0;
								// Polls until Status becomes 2 or 3, a read fails, or Cont reaches
								// 30.
								while(findPK && RitornoOk)
								{
									RitornoOk = _Comm.Read(RW.read, ref _Ram_Globale, ref tsPB, LoopSel, loop, 0x00, Convert.ToByte(A[0]), Convert.ToByte(A[1]), 0, ref tsInfo1);
									if(RitornoOk)
									{
										// A nonzero ByteCounter that has not changed since the
										// last poll counts as a stall. A change only updates xCont
										// and does not reset Cont.
										if(_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].ByteCounter != 0)
										{
											if(xCont != _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].ByteCounter)
												xCont = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].ByteCounter;
											else
												Cont++;
										}
										// Status 0 or 4 also adds to Cont. A poll that both stalls
										// and returns status 4 therefore adds 2, so 15 such polls
										// end the loop.
										if((_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Status == 2) ||
										   (_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Status == 3))
										{
											findPK = false;
										}
										else if(_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Status == 4)
										{
											Cont++;
										}
										else if(_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Status == 0)
										{
											Cont++;
										}
										if(Cont >= 30)
											findPK = false;
										// RitornoF is only ever set to true, so a later failed
										// command does not clear it.
										if(_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Status == 3)
											RitornoF = true;
									}
								}
								// Only a final Status of 3 triggers the follow-up actions. For
								// types 2 and 3, the Various buffers are cleared, refilled by
								// read_Varius, and then passed to VariusToDevice.
								if(_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Status == 3)
								{
									if(tipoLettura[w] == 3)
									{
										initVarius();
										RitornoOk = _Comm.Read(RW.read_Varius, ref _Ram_Globale, ref tsPB, LoopSel, loop, 0x00, Convert.ToByte(A[0]), Convert.ToByte(A[1]), 0, ref tsInfo1);
										VariusToDevice();
									}
									else if(tipoLettura[w] == 2)
									{
										initVarius();
										RitornoOk = _Comm.Read(RW.read_Varius, ref _Ram_Globale, ref tsPB, LoopSel, loop, 0x00, Convert.ToByte(A[0]), Convert.ToByte(A[1]), 0, ref tsInfo1);
										VariusToDevice();
									}
									else if(tipoLettura[w] == 101)
									{
									}
									// Nbyte routes the reply byte in Data[0]. Most values go to a
									// named device setting. The ranges fill ByDirty.Data instead.
									if(tipoLettura[w] == 17)
									{
										if(Nbyte == 0x05)
										{
											_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].LoopPrg[loop].Device[point].CommonLinePrg.OPERATING_MODE = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Bytes.ByMemory.Data[0];
										}
										else if(Nbyte == 0x0F)
											_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].LoopPrg[loop].Device[point].CommonLinePrg.DETECTING_MODE = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Bytes.ByMemory.Data[0];
										else if(Nbyte == 0x08)
											_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].LoopPrg[loop].Device[point].CommonLinePrg.EWSensitivity = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Bytes.ByMemory.Data[0];
										else if(Nbyte == 0x09)
											_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].LoopPrg[loop].Device[point].CommonLinePrg.EWSensitivity = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Bytes.ByMemory.Data[0];
										else if(Nbyte == 0xa4)
											_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].LoopPrg[loop].Device[point].CommonLinePrg.EWSensitivity = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Bytes.ByMemory.Data[0];
										else if(Nbyte == 0x0A)
											_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].LoopPrg[loop].Device[point].CommonLinePrg.EW2Sensitivity = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Bytes.ByMemory.Data[0];
										else if(Nbyte == 0xA3)
											_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].LoopPrg[loop].Device[point].CommonLinePrg.EW2Sensitivity = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Bytes.ByMemory.Data[0];
										else if(Nbyte == 0xA2)
											_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].LoopPrg[loop].Device[point].CommonLinePrg.Verification_OFF_Time = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Bytes.ByMemory.Data[0];
										else if(Nbyte == 0x1C)
											_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].LoopPrg[loop].Device[point].MainSensitivity.MainSensitivityByBit.SmokeSensitivity = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Bytes.ByMemory.Data[0];
										else if(Nbyte >= 0x1D && Nbyte <= 0x5C)
										{
											// Index is Nbyte-0x1D. For example, 0x1D maps to 0 and
											// 0x5C maps to 0x3F.
											_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Bytes.ByDirty.Data[Convert.ToByte(Nbyte-0x1D)] = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Bytes.ByMemory.Data[0];
										}
										else if(Nbyte >= 0x5D && Nbyte <= 0x9C)
										{
											// Same offset as above, so 0x5D maps to 0x40 and 0x9C
											// maps to 0x7F.
											_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Bytes.ByDirty.Data[Convert.ToByte(Nbyte-0x1D)] = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Bytes.ByMemory.Data[0];
										}
										else if(Nbyte == 0x11)
										{
											// 0x11 always lands at ByDirty index 0.
											_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Bytes.ByDirty.Data[Convert.ToByte(Nbyte-0x11)] = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Bytes.ByMemory.Data[0];
										}
										else if(Nbyte >= 0x14 && Nbyte <= 0x17)
										{
											// Nbyte values 0x14 through 0x17 map to indexes 1
											// through 4.
											_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Bytes.ByDirty.Data[Convert.ToByte(Nbyte+0x01-0x14)] = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Bytes.ByMemory.Data[0];
										}
										else if(Nbyte == 0x06)
										{
											// 0x06 is stored at index 6 with no offset.
											_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Bytes.ByDirty.Data[Convert.ToByte(Nbyte)] = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LoopSel].PassingCmd[loop].Bytes.ByMemory.Data[0];
										}
									}
								}
							}
							else
							{
								break;
							}
							// Each completed command advances pb by one, so pb.Maximum must allow
							// tipoLettura.Length steps. Going past it makes the ProgressBar throw,
							// and the catch then returns false.
							pb.Value += 1;
							pb.Refresh();
						}
						// close() is reached only when open succeeded. The exception path returns
						// without reaching it.
						_Comm.close();
					}
					if(!backWorker)
						Cursor = Cursors.Default;
				}
				catch(Exception)
				{
					if(!backWorker)
						Cursor = Cursors.Default;
					// Any exception discards RitornoF, even if earlier commands succeeded.
					return false;
				}
				return RitornoF;
			}


            /// <summary>
            /// Rebuilds the loop model of the current node from scratch: 8 loop modules, each with
            /// 2 loops of 241 devices. Devices are indexed 0 to 240, so the points used by
            /// LeggiWELLAVEX must stay within that range. Any settings read earlier are discarded.
            /// </summary>
            public void initDevice()
			{
				// All 8 loop modules of the node are rebuilt, not just the one at A[3].
				for(int x=0;x<8;x++)
				{
					_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[x].LoopPrg = new T_LoopPrg[2];
					_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[x].DeviceInfoBackup = new T_DeviceInfoBackup[2];
					_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[x].PassingCmd = new T_PassingCmd[2];
					for(int y=0; y<2;y++)
					{
						_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[x].LoopPrg[y] = new T_LoopPrg();
						// Loop labels take a looked-up string followed by the 1-based loop number.
						// Point labels below use the 0-based device index.
						_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[x].LoopPrg[y].Label = StringheFunct.CercaStringa(244, _DatiGlobali.StringheGlobali,STRINGA_DEVICE.MSG_Loop,true)+" "+((byte)(y+1)).ToString();
						_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[x].LoopPrg[y].Device = new T_LoopDevPrg[241];
						_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[x].DeviceInfoBackup[y].Lamp = new T_Lamp[241];
						for(int z= 0; z<241;z++)
						{
							_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[x].LoopPrg[y].Device[z] = new T_LoopDevPrg();
							_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[x].LoopPrg[y].Device[z].CommonLinePrg = new  T_CommonLinePrg();
							_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[x].LoopPrg[y].Device[z].CommonLinePrg.Label = StringheFunct.CercaStringa(244, _DatiGlobali.StringheGlobali, STRINGA_DEVICE.MSG_Punto,true)+" "+z.ToString();
							// Each new device is then passed to
							// DrasaliaGeneral.inizializzaDeviceLoop with the argument 4.
							DrasaliaGeneral.inizializzaDeviceLoop(ref _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[x].LoopPrg[y].Device[z],4);
						}
						_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[x].PassingCmd[y].PassingOptions = new T_PassingOptions();
						_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[x].PassingCmd[y].Address = new Byte[4];
						// These buffer sizes are fixed: 4 address bytes, 128 memory bytes, and 256
						// words for each counter table. The indexing in LeggiWELLAVEX stays inside
						// these sizes.
						_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[x].PassingCmd[y].Bytes.ByLoopCmd.Data = new Byte[4];
						_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[x].PassingCmd[y].Bytes.ByMemory.Data = new Byte[128];
						_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[x].PassingCmd[y].Bytes.ByDirty.Data = new UInt16[256];
						_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[x].PassingCmd[y].Bytes.ByPower.Data = new UInt16[256];
						_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[x].PassingCmd[y].Bytes.ByALARM_COUNTER.Data = new UInt16[256];
					}
				}
				// A[3] must be between 0 and 7. Only loop 0 of that module gets Type 4.
				_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[0].Type = 4;
			}
			
			/// <summary>
			/// Replaces the Various arrays of all 8 loop modules with fresh buffers: 2 entries
			/// each, with 4 mask bytes, 30 Double bytes and 241 points. LeggiWELLAVEX calls this
			/// right before a read_Varius, so the read fills clean buffers.
			/// </summary>
			public void initVarius()
			{
				for(int x=0;x<8;x++)
				{
					_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[x].Various = new T_Various[2];
					for(int y=0; y<2;y++)
					{
						_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[x].Various[y].AddrMask = new Byte[4];
						_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[x].Various[y].Double = new Byte[30];
						// Each point gets a new 4-byte address and new gas-detector, multimodule
						// and generic info objects, so values from an earlier read are dropped.
						_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[x].Various[y].TpPoint = new T_TpPoint[241];
						for(int z= 0; z<241;z++)
						{
							_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[x].Various[y].TpPoint[z].Address = new Byte[4];
							_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[x].Various[y].TpPoint[z].Info.by_gas_detector = new T_by_gas_detector();
							_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[x].Various[y].TpPoint[z].Info.by_multimodule = new T_by_multimodule();
							_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[x].Various[y].TpPoint[z].Info.by_generic = new T_by_generic();
						}
					}
				}
			}
	}
}
