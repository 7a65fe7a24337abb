/*
 * Reads a text map file line by line and copies the start addresses of 62 named memory areas into
 * the fields of an AnchiseComm.RamMap passed by reference. One else-if chain, guarded by one local
 * flag per area, makes the search strictly ordered: each line is compared only with the next area
 * still missing. When a line matches, its first space-separated field becomes that area's address:
 * the first two characters are dropped, the rest is passed to ConvertAny2Any with bases 16 and 10,
 * and the result goes to Convert.ToUInt32. Success needs the last name in the chain, which can
 * only be matched after all the others. The only state is the local flags and the caller's map, so
 * nothing carries over from one call to the next.
 */
using System;
using System.Linq;
using System.IO.Ports;
using System.IO;
using System.Windows.Forms;

using System.Net.Sockets;

using System.Timers;


using System.Security.Cryptography;
using System.Xml.Serialization;


namespace FireGeniusPro
{
    public partial class AnchiseFunction
    {
       /// <summary>
       /// Loads start addresses from a linker map file into MappaRam and returns true once every
       /// required area has been found. It returns false if the file runs out first or if opening,
       /// reading or parsing throws. Fields are written as they are found, so on false MappaRam may
       /// be only partly updated.
       /// </summary>
       public static bool CaricaFileMap(String path, ref AnchiseComm.RamMap MappaRam)
       {
           ///////////////////////////////////////////////////////////////////////////////
           // inizialzzazione degli indirizzi di memoria della struttura ramap di Anchise
           ///////////////////////////////////////////////////////////////////////////////
           try
           {
               // The reader is disposed on every exit path, including the early return from inside
               // the loop.
               using (System.IO.StreamReader simeRec = new System.IO.StreamReader(path))              // apro il file
               {
               // Holds the line just read. Inside a matching branch it is overwritten by its
               // trimmed copy. That does no harm, because the split is its last use and the next
               // pass of the loop reads a fresh line before any test.
               string linea;                                                                           // variabile temporanea
               // Combines 36 of the 62 flags and is recomputed after every line. It only feeds
               // resultFine, so on its own it never decides whether the method returns true.
               bool result;
               // One flag per area. Each turns true when its name has been matched, even if no
               // address could be read from that line.
               bool LoopModulePrg = false;
               // The order in which these flags are declared has no effect. Only each name's
               // position in the else-if chain decides when it is searched. LedModulePrg, for
               // instance, is declared second but is looked for only after BMSPrg has been found,
               // as the nineteenth area.
               bool LedModulePrg = false;
               bool Codes = false;
               bool ZonePrg = false;
               bool TimerPrg = false;
               bool FestivePrg = false;
               bool NacModulePrg = false;
               bool PSUModulePrg = false;
               bool GroupsPrg = false;
               bool GroupsMatrix = false;
               bool EquationPrg = false;
               bool TriggerPrg = false;
               bool ActionList = false;
               bool PanelPrg = false;
               bool PanelRt = false;
               bool CustomButtonPrg = false;
               bool HornetModulePrg = false;
               bool NetWorkPrg = false;
               bool BMSPrg = false;
               bool ReleModulePrg = false;
               bool RepeaterPrg = false;
               bool CustomBmpPrg = false;
               bool CustomLabelPrg = false;
               bool GroupsList = false;
               bool IOModulePrg = false;
               bool DialModulePrg = false;
               bool FilterAcceptEvent = false;
               bool LanModulePrg = false;
               // EventLogger is declared here among the program areas but is searched late, after
               // IOModuleRt. In the final check it belongs to result, not to the later group in
               // resultFine.
               bool EventLogger=false;
               bool ExtinguishModulePrg = false;
               bool SnapShotInfo = false;
               bool FaultDatePrg = false;
               bool PeriodicActionPrg = false;
               bool DaylightSavingItem = false;
               // ComUart is the first area that is checked only in resultFine and not in result.
               // In the chain it comes right after DaylightSavingItem.
               bool ComUart = false;
               bool UpdateCanModule = false;
               bool CustomButtonRt = false;
               bool LoopModuleRt = false;
               bool NacModuleRt = false;
               bool PsuModuleRt = false;
               bool HornetModuleRt = false;
               bool LedModuleRt = false;
               bool TimerRt = false;
               bool GroupsRt = false;
               bool EquationRt = false;
               bool ZoneRt = false;
               bool CanStatus = false;
               bool TcpCom = false;
               bool ModbusTcpCom = false;
               bool UsbCom = false;
               // MemDescriptor and MemMirror count toward result, yet they sit near the end of the
               // chain, after EventLogger. Their lines must therefore come late in the file.
               bool MemDescriptor = false;
               bool MemMirror = false;
               bool BMS_Image = false;
               bool working_modbus_map = false;
               bool MODBUS = false;
               bool working_modbusTCPIP_map = false;
               bool MODBUS_TCPIP = false;
               bool RepeaterRt = false;
               bool ReleModuleRt = false;
               bool IOModuleRt = false;
               // GuiRawData and StrOraData are the last two names in the chain. StrOraData can
               // only turn true after every other flag is already true.
               bool GuiRawData = false;
               bool StrOraData = false;
               // True only when all 62 flags are set. It is the sole condition for the early
               // successful return.
               bool resultFine;
               
               // This is a sequential search, not a lookup. Each line is tested only against the
               // first area in the else-if chain whose flag is still false. The areas must
               // therefore appear in the file in the order of this chain. A line naming a later
               // area, read while an earlier one is still missing, is ignored and never looked at
               // again.
               while (!simeRec.EndOfStream)
               {                                           // ciclo di lettura
                   // Every line is read exactly once. No position is kept or rewound.
                   linea = simeRec.ReadLine();                                 // leggo la linea     
                   // Declared inside the loop and assigned only in a matching branch, so fields
                   // from an earlier line can never be reused for a later area.
                   String[] tokens;

                   // cerco il blocco di indirizzi del dispositivo
                   if (LoopModulePrg==false)
                   {
                       // The leading space keeps a symbol that merely ends in this name (for
                       // example "xLoopModulePrg") from matching. Contains is case-sensitive.
                       if (linea.Contains(" LoopModulePrg"))
                       {
                           // This is the first link in the chain. If the file has no line with "
                           // LoopModulePrg", no other area is ever tested, and the loop reads to
                           // the end and returns false. The flag is raised before parsing, but if
                           // the parse then throws, the catch returns false, so a bad line can
                           // never count toward a true result.
                           LoopModulePrg = true;
                           // Only this branch trims into a separate variable, while every later
                           // branch overwrites linea. The outcome is the same, since the trimmed
                           // text is used once, for the split.
                           String lineaMod = linea.Trim();

                           // After Trim the address is the first space-separated field. Any text
                           // after the name on the same line is ignored.
                           tokens = lineaMod.Split(' ');
                           if (tokens.Length > 0)
                           {
                               // An empty first field only happens on a blank line. The flag is
                               // already set, so the area counts as found with no address stored.
                               if (tokens[0] != "")
                               {
                                   // Substring(2) drops a two-character prefix such as "0x". The
                                   // rest is treated as hex. For example, "0x20001A00" keeps
                                   // "20001A00", which is 536877568 in decimal. A first field
                                   // shorter than two characters makes Substring throw, and the
                                   // catch returns false. A value above uint.MaxValue makes
                                   // ToUInt32 throw in the same way.
                                   MappaRam.LoopModulePrg = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (Codes==false)
                   {
                       // Same pattern as above: match on a leading space plus the name, then read
                       // the hex address from the first field.
                       if (linea.Contains(" Codes"))
                       {
                           // Second in the chain, tested only once LoopModulePrg is set. With no
                           // trailing space in the pattern, a longer symbol that starts with
                           // Codes, say "CodesTable", also sets this flag if its line comes first.
                           Codes = true;
                           linea = linea.Trim();

                           // Split(' ') divides only on the space character. Two spaces in a row
                           // give an empty field. A tab right after the address stays inside
                           // tokens[0] and is passed on to the conversion together with the
                           // digits.
                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   // The first two characters are dropped without being checked.
                                   // "0x0800" keeps "0800", but a field written without a prefix,
                                   // such as "08000000", would lose its leading "08" before the
                                   // conversion.
                                   MappaRam.Codes = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (ZonePrg==false)
                   {
                       if (linea.Contains(" ZonePrg"))
                       {
                           // A line that begins with the name itself has no space in front of it,
                           // so " ZonePrg" is not found there. The pattern only matches when some
                           // text such as the address comes before the name.
                           ZonePrg = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   // ZoneRt is a different string and cannot satisfy this test. A
                                   // ZoneRt line read while this area is still missing is simply
                                   // passed over.
                                   MappaRam.ZonePrg = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (TimerPrg==false)
                   {
                       if (linea.Contains(" TimerPrg"))
                       {
                           // Fourth in the chain. The pattern " TimerPrg" does not occur in a
                           // TimerRt line, so the two areas cannot be confused with each other.
                           TimerPrg = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   // Worked example: for "  0x20003000  TimerPrg", Trim gives
                                   // "0x20003000  TimerPrg", and Split(' ') yields "0x20003000",
                                   // "" and "TimerPrg". Only the first field is used, and its
                                   // digits "20003000" go to the conversion, which is 536883200
                                   // when read as hex.
                                   MappaRam.TimerPrg = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (FestivePrg==false)
                   {
                       if (linea.Contains(" FestivePrg"))
                       {
                           // Fifth in the chain. The line must come after the TimerPrg line, since
                           // this test is skipped entirely until TimerPrg is set.
                           FestivePrg = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.FestivePrg = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (NacModulePrg==false)
                   {
                       if (linea.Contains(" NacModulePrg"))
                       {
                           // NacModuleRt is searched much later under its own pattern. "
                           // NacModulePrg" is not part of that name, so the program area and the
                           // Rt area stay separate.
                           NacModulePrg = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.NacModulePrg = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (PSUModulePrg==false)
                   {
                       if (linea.Contains(" PSUModulePrg"))
                       {
                           // Contains compares exact case. This area is matched as "
                           // PSUModulePrg", while the Rt area later uses " PsuModuleRt". A line
                           // spelled "PsuModulePrg" would not satisfy this test.
                           PSUModulePrg = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.PSUModulePrg = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (GroupsPrg==false)
                   {
                       if (linea.Contains(" GroupsPrg"))
                       {
                           // GroupsPrg, GroupsMatrix, GroupsList and GroupsRt are four separate
                           // links. None of their patterns is contained in another's line, so each
                           // needs its own line, in chain order.
                           GroupsPrg = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.GroupsPrg = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (GroupsMatrix==false)
                   {
                       if (linea.Contains(" GroupsMatrix"))
                       {
                           // Tested only after GroupsPrg is found, so a GroupsMatrix line placed
                           // before GroupsPrg in the file is missed for good.
                           GroupsMatrix = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.GroupsMatrix = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (EquationPrg==false)
                   {
                       if (linea.Contains(" EquationPrg"))
                       {
                           // Tenth in the chain. The Rt counterpart, " EquationRt", is searched 34
                           // links later.
                           EquationPrg = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.EquationPrg = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (TriggerPrg==false)
                   {
                       if (linea.Contains(" TriggerPrg"))
                       {
                           // Any symbol that starts with TriggerPrg also matches here, because the
                           // pattern has no trailing space.
                           TriggerPrg = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.TriggerPrg = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (ActionList==false)
                   {
                       if (linea.Contains(" ActionList"))
                       {
                           // The twelfth area. Only the first line that contains " ActionList"
                           // after TriggerPrg is used. Later lines with the same name are never
                           // compared with this area.
                           ActionList = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.ActionList = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (PanelPrg==false)
                   {
                       if (linea.Contains(" PanelPrg"))
                       {
                           // The PanelPrg line must come before the PanelRt line, which is
                           // searched next.
                           PanelPrg = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.PanelPrg = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (PanelRt == false)
                   {
                       if (linea.Contains(" PanelRt"))
                       {
                           // PanelRt is the only Rt area in the early part of the chain, between
                           // PanelPrg and CustomButtonPrg. Unlike the other Rt areas, it is
                           // counted in result.
                           PanelRt = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.PanelRt = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (CustomButtonPrg==false)
                   {
                       if (linea.Contains(" CustomButtonPrg"))
                       {
                           // CustomButtonRt is searched much later under a different pattern. A
                           // CustomButtonRt line read at this point does not match and is skipped.
                           CustomButtonPrg = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.CustomButtonPrg = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (HornetModulePrg==false)
                   {
                       if (linea.Contains(" HornetModulePrg"))
                       {
                           // Sixteenth in the chain. The address comes from the first field of the
                           // trimmed line, whatever else the line carries after the name.
                           HornetModulePrg = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.HornetModulePrg = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (NetWorkPrg==false)
                   {
                       if (linea.Contains(" NetWorkPrg"))
                       {
                           // The capital W is part of the pattern. With an ordinal, case-sensitive
                           // Contains, a line reading "NetworkPrg" would leave this flag false,
                           // and the search would stop advancing.
                           NetWorkPrg = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.NetWorkPrg = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (BMSPrg==false)
                   {
                       if (linea.Contains(" BMSPrg"))
                       {
                           // " BMSPrg" and the later " BMS_Image" differ right after "BMS", so
                           // neither pattern can be satisfied by the other's line.
                           BMSPrg = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.BMSPrg = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (LedModulePrg==false)
                   {
                       if (linea.Contains(" LedModulePrg"))
                       {
                           // Searched nineteenth, after BMSPrg, even though its flag is declared
                           // near the top.
                           LedModulePrg = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.LedModulePrg = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (ReleModulePrg==false)
                   {
                       if (linea.Contains(" ReleModulePrg"))
                       {
                           // The pattern " ReleModulePrg" appears again for the Rt area only as "
                           // ReleModuleRt", which is a different string, so the two are matched
                           // separately.
                           ReleModulePrg = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.ReleModulePrg = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (RepeaterPrg==false)
                   {
                       if (linea.Contains(" RepeaterPrg"))
                       {
                           // The RepeaterPrg line must come after ReleModulePrg in the file.
                           // RepeaterRt is taken up again only near the end of the chain.
                           RepeaterPrg = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.RepeaterPrg = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (CustomBmpPrg==false)
                   {
                       if (linea.Contains(" CustomBmpPrg"))
                       {
                           // Twenty-second in the chain. Once matched, no later line is ever
                           // tested for CustomBmpPrg again.
                           CustomBmpPrg = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.CustomBmpPrg = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (CustomLabelPrg==false)
                   {
                       if (linea.Contains(" CustomLabelPrg"))
                       {
                           // As with the other names, the leading space keeps a symbol that merely
                           // ends in CustomLabelPrg from matching.
                           CustomLabelPrg = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.CustomLabelPrg = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (GroupsList==false)
                   {
                       if (linea.Contains(" GroupsList"))
                       {
                           // GroupsList comes after the label area, well past GroupsPrg and
                           // GroupsMatrix. All three must appear in that relative order.
                           GroupsList = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.GroupsList = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (IOModulePrg==false)
                   {
                       if (linea.Contains(" IOModulePrg"))
                       {
                           // " IOModulePrg" cannot be matched by the later " IOModuleRt" line. The
                           // two differ after "IOModule".
                           IOModulePrg = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.IOModulePrg = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (DialModulePrg==false)
                   {
                       if (linea.Contains(" DialModulePrg"))
                       {
                           // Twenty-sixth in the chain. A missing DialModulePrg line blocks every
                           // area after it, so the method would return false at end of file.
                           DialModulePrg = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.DialModulePrg = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (FilterAcceptEvent==false)
                   {
                       if (linea.Contains(" FilterAcceptEvent"))
                       {
                           // The whole line is tested, so the name may be in any column as long as
                           // a space comes before it. The address is still taken only from the
                           // first field.
                           FilterAcceptEvent = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.FilterAcceptEvent = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (LanModulePrg==false)
                   {
                       if (linea.Contains(" LanModulePrg"))
                       {
                           // LanModulePrg is followed directly by ExtinguishModulePrg.
                           // EventLogger, declared between them, is not searched until much later.
                           LanModulePrg = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.LanModulePrg = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (ExtinguishModulePrg==false)
                   {
                       if (linea.Contains(" ExtinguishModulePrg"))
                       {
                           // Twenty-ninth area. Its address is parsed the same way as the others,
                           // so the first field needs at least two characters before the digits.
                           ExtinguishModulePrg = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.ExtinguishModulePrg = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (SnapShotInfo==false)
                   {
                       if (linea.Contains(" SnapShotInfo"))
                       {
                           // SnapShotInfo starts the run of four areas, ending with
                           // DaylightSavingItem, that close the first stretch of the result group.
                           SnapShotInfo = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.SnapShotInfo = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (FaultDatePrg==false)
                   {
                       if (linea.Contains(" FaultDatePrg"))
                       {
                           // Matched on " FaultDatePrg". Text before the name, such as the
                           // address, supplies the required space.
                           FaultDatePrg = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.FaultDatePrg = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (PeriodicActionPrg==false)
                   {
                       if (linea.Contains(" PeriodicActionPrg"))
                       {
                           // Thirty-second area. It is tested only after FaultDatePrg, on lines
                           // that come later in the file.
                           PeriodicActionPrg = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.PeriodicActionPrg = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (DaylightSavingItem==false)
                   {
                       if (linea.Contains(" DaylightSavingItem"))
                       {
                           // Last area of the first stretch counted in result. After it the chain
                           // moves to the communication and Rt areas checked in resultFine.
                           DaylightSavingItem = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.DaylightSavingItem = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (ComUart==false)
                   {
                       if (linea.Contains(" ComUart"))
                       {
                           // ComUart opens the group that is checked only in resultFine. A symbol
                           // that starts with ComUart also matches here.
                           ComUart = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.ComUart = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }

                           }
                       }
                   }
                   else if (UpdateCanModule==false)
                   {
                       if (linea.Contains(" UpdateCanModule"))
                       {
                           // The pattern carries a leading space, so a symbol with a prefix before
                           // UpdateCanModule does not match.
                           UpdateCanModule = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.UpdateCanModule = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (CustomButtonRt==false)
                   {
                       if (linea.Contains(" CustomButtonRt"))
                       {
                           // The Rt counterpart of CustomButtonPrg, searched only after
                           // UpdateCanModule has been found.
                           CustomButtonRt = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.CustomButtonRt = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (LoopModuleRt==false)
                   {
                       if (linea.Contains(" LoopModuleRt"))
                       {
                           // From here on, nine module and feature Rt areas are searched one after
                           // another: LoopModuleRt, NacModuleRt, PsuModuleRt, HornetModuleRt,
                           // LedModuleRt, TimerRt, GroupsRt, EquationRt and ZoneRt.
                           LoopModuleRt = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.LoopModuleRt = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (NacModuleRt==false)
                   {
                       if (linea.Contains(" NacModuleRt"))
                       {
                           // " NacModuleRt" cannot be confused with the NacModulePrg line, which
                           // was consumed much earlier in the chain.
                           NacModuleRt = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.NacModuleRt = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (PsuModuleRt==false)
                   {
                       if (linea.Contains(" PsuModuleRt"))
                       {
                           // Spelled with lowercase "su", unlike the program area. The map line
                           // must use this exact case.
                           PsuModuleRt = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.PsuModuleRt = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (HornetModuleRt==false)
                   {
                       if (linea.Contains(" HornetModuleRt"))
                       {
                           // Fortieth in the chain. Only the first matching line after PsuModuleRt
                           // counts.
                           HornetModuleRt = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.HornetModuleRt = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (LedModuleRt==false)
                   {
                       if (linea.Contains(" LedModuleRt"))
                       {
                           // The pattern has no trailing space, so a symbol that starts with
                           // LedModuleRt also satisfies it.
                           LedModuleRt = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.LedModuleRt = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (TimerRt==false)
                   {
                       if (linea.Contains(" TimerRt"))
                       {
                           // " TimerRt" cannot be satisfied by a TimerPrg line, because the text
                           // after "Timer" differs.
                           TimerRt = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.TimerRt = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (GroupsRt==false)
                   {
                       if (linea.Contains(" GroupsRt"))
                       {
                           // GroupsRt is the last of the four Groups areas and must be the last of
                           // them in the file.
                           GroupsRt = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.GroupsRt = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (EquationRt==false)
                   {
                       if (linea.Contains(" EquationRt"))
                       {
                           // The EquationRt line must come after the GroupsRt line, since this
                           // test is skipped until GroupsRt is set.
                           EquationRt = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.EquationRt = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (ZoneRt==false)
                   {
                       if (linea.Contains(" ZoneRt"))
                       {
                           // ZoneRt ends the run of module Rt areas. CanStatus is searched next.
                           ZoneRt = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.ZoneRt = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (CanStatus==false)
                   {
                       // Only searched for after ZoneRt has been found.
                       if (linea.Contains(" CanStatus"))
                       {
                           // Trim removes leading and trailing whitespace, so the first field is
                           // the address even when the map indents its lines.
                           CanStatus = true;
                           linea = linea.Trim();
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.CanStatus = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (TcpCom==false)
                   {
                       if (linea.Contains(" TcpCom"))
                       {
                           // The leading space matters here: " TcpCom" is not contained in a
                           // ModbusTcpCom line, because there "Modbus" comes directly before
                           // "TcpCom". That line therefore cannot be taken for this area.
                           TcpCom = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.TcpCom = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (ModbusTcpCom == false)
                   {
                       if (linea.Contains(" ModbusTcpCom"))
                       {
                           // Searched right after TcpCom. A ModbusTcpCom line that comes before
                           // TcpCom in the file is missed.
                           ModbusTcpCom = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.ModbusTcpCom = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (UsbCom==false)
                   {
                       if (linea.Contains(" UsbCom"))
                       {
                           // UsbCom is the last of the three communication areas in this part of
                           // the chain.
                           UsbCom = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.UsbCom = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (BMS_Image == false)
                   {
                       if (linea.Contains(" BMS_Image"))
                       {
                           // The pattern " BMS_Image" with its underscore is distinct from the
                           // earlier " BMSPrg".
                           BMS_Image = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.BMS_Image = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (working_modbus_map == false)
                   {
                       if (linea.Contains(" working_modbus_map"))
                       {
                           // " working_modbus_map" does not occur in a working_modbusTCPIP_map
                           // line, because "TCPIP" follows "working_modbus" there. The two areas
                           // stay separate.
                           working_modbus_map = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.working_modbus_map = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (MODBUS == false)
                   {
                       // Because of the leading space, " MODBUS" also matches a line for any
                       // symbol that starts with MODBUS. Whichever such line comes first after
                       // working_modbus_map sets this area.
                       if (linea.Contains(" MODBUS"))
                       {
                           // The first line after working_modbus_map that contains " MODBUS" is
                           // used, including a MODBUS_TCPIP line, as noted above.
                           MODBUS = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.MODBUS = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (working_modbusTCPIP_map == false)
                   {
                       // Only reached after MODBUS has been matched. A line seen before that point
                       // is ignored under the sequential rule.
                       if (linea.Contains(" working_modbusTCPIP_map"))
                       {
                           // Matched only on the exact pattern with "TCPIP" before "_map". Its
                           // address is read from the first field like the others.
                           working_modbusTCPIP_map = true;
                           linea = linea.Trim(); 

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.working_modbusTCPIP_map = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (MODBUS_TCPIP == false)
                   {
                       if (linea.Contains(" MODBUS_TCPIP"))
                       {
                           // Must come after working_modbusTCPIP_map. A symbol that starts with
                           // MODBUS_TCPIP also matches this pattern.
                           MODBUS_TCPIP = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.MODBUS_TCPIP = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (RepeaterRt==false)
                   {
                       if (linea.Contains(" RepeaterRt"))
                       {
                           // RepeaterRt, ReleModuleRt and IOModuleRt close the Rt group.
                           // EventLogger follows them.
                           RepeaterRt = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.RepeaterRt = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (ReleModuleRt==false)
                   {
                       if (linea.Contains(" ReleModuleRt"))
                       {
                           // Searched only after RepeaterRt has been matched. The line must come
                           // later in the file.
                           ReleModuleRt = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.ReleModuleRt = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (IOModuleRt==false)
                   {
                       if (linea.Contains(" IOModuleRt"))
                       {
                           // IOModuleRt is the last area before the EventLogger search, which uses
                           // looser matching.
                           IOModuleRt = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.IOModuleRt = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (!EventLogger)
                   {
                       // No leading space here. Any symbol containing EventLogger matches unless
                       // the line also contains "_EventLogger". Such lines are skipped without
                       // setting the flag, so the search continues on the next lines.
                       if (linea.Contains("EventLogger"))
                       {
                           // Lines with an underscore-prefixed form are rejected so that only the
                           // plain EventLogger symbol supplies the address.
                           if (!linea.Contains("_EventLogger"))
                           {
                               // For example, a line naming "xEventLogger" sets this flag, because
                               // only the exact text "_EventLogger" is rejected. A line with
                               // "_EventLogger" leaves the flag false, and the next line is tested
                               // again.
                               EventLogger = true;
                               linea = linea.Trim();

                               tokens = linea.Split(' ');
                               if (tokens.Length > 0)
                               {
                                   if (tokens[0] != "")
                                   {
                                       MappaRam.EventLogger = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                                   }
                               }
                           }
                       }
                   }
                   else if (MemDescriptor==false)
                   {
                       if (linea.Contains(" MemDescriptor"))
                       {
                           // MemDescriptor is searched right after EventLogger, with the usual
                           // leading-space pattern.
                           MemDescriptor = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.MemDescriptor = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (MemMirror==false)
                   {
                       // Matched without a leading space, so any line containing MemMirror
                       // anywhere satisfies it.
                       if (linea.Contains("MemMirror"))
                       {
                           // Because there is no space in the pattern, a line in which MemMirror
                           // appears inside a longer word, or with any character before it, also
                           // sets this flag.
                           MemMirror = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.MemMirror = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }
                   else if (GuiRawData==false)
                   {
                       // The trailing space requires GuiRawData to be followed by a space, so
                       // longer names that start with GuiRawData do not match.
                       if (linea.Contains(" GuiRawData "))
                       {
                           // A line that ends right after GuiRawData, with nothing following the
                           // name, lacks the trailing space and is not matched, even though it
                           // names this symbol.
                           GuiRawData = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.GuiRawData = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }

                       }
                   }
                   else if (StrOraData==false)
                   {
                       if (linea.Contains(" StrOraData"))
                       {
                           // StrOraData is the last link. Matching it is what lets resultFine turn
                           // true on this same pass.
                           StrOraData = true;
                           linea = linea.Trim();

                           tokens = linea.Split(' ');
                           if (tokens.Length > 0)
                           {
                               if (tokens[0] != "")
                               {
                                   MappaRam.StrOraData = Convert.ToUInt32(ConvertAny2Any(tokens[0].Substring(2, tokens[0].Length - 2), 16, 10));
                               }
                           }
                       }
                   }

                   // Checked after every line, so the method stops reading as soon as the last
                   // required flag turns true.
                   result = LoopModulePrg && Codes && ZonePrg && TimerPrg && FestivePrg && NacModulePrg && PSUModulePrg && GroupsPrg && GroupsMatrix && EquationPrg && TriggerPrg && ActionList && PanelPrg && CustomButtonPrg && HornetModulePrg && NetWorkPrg && BMSPrg && LedModulePrg && ReleModulePrg && RepeaterPrg && CustomBmpPrg && CustomLabelPrg && GroupsList && IOModulePrg && DialModulePrg && FilterAcceptEvent && LanModulePrg && EventLogger && ExtinguishModulePrg && MemDescriptor && MemMirror && PanelRt && SnapShotInfo && FaultDatePrg && PeriodicActionPrg && DaylightSavingItem;
                   // resultFine adds the communication and real-time areas and the two GUI areas to
                   // the areas in result. All must be complete before the method can succeed.
                   resultFine = result && GuiRawData && StrOraData && ComUart && UpdateCanModule && CustomButtonRt && LoopModuleRt && NacModuleRt && PsuModuleRt && HornetModuleRt && LedModuleRt && TimerRt && GroupsRt && EquationRt && ZoneRt && CanStatus && TcpCom && ModbusTcpCom && UsbCom && BMS_Image && working_modbus_map && MODBUS && working_modbusTCPIP_map && MODBUS_TCPIP && RepeaterRt && ReleModuleRt && IOModuleRt;
                   // Since every other flag must already be true before the StrOraData branch is
                   // reached, this condition is true on exactly the pass that matches StrOraData.
                   // On every earlier pass the loop moves on to the next line.
                   if (resultFine)
                   {
                       // Returns without reading the rest of the file. Any later line is never
                       // examined.
                       return true;
                   }
               }
               // End of file reached with at least one required area still missing. Addresses
               // already stored stay in MappaRam.
               return false;
               }
           }
           catch (Exception e)
           {
               // Any failure ends in false: a missing file, an I/O error, a short field, a bad hex
               // digit, or an overflow. The exception details are discarded.
               return false;
           }
       }
    
    
    }
}
